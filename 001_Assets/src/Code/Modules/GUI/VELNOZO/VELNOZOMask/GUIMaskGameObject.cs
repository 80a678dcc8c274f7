/*
 * Masks a window by deactivating its own GameObject and reactivates it on unmask.
 */
namespace VELNOZO
{
    using UnityEngine;

    public class GUIMaskGameObject : GUIMaskBase
    {
        public override int MaskWindow(int typeVal)
        {
            int num = 0;
            if (this.IsContainCurrentType(typeVal) && this.CheckState(true))
            {
                // A component on an inactive object can still be called directly, so a later
                // UnMaskWindow can reactivate it.
                base.gameObject.SetActive(false);
                num = (int)this.windowType;
            }
            return num;
        }

        public override void UnMaskWindow(int typeVal)
        {
            if (this.IsContainCurrentType(typeVal) && this.CheckState(false))
            {
                base.gameObject.SetActive(true);
            }
        }
    }
}
