/*
 * Base for components that hide a window when the mask manager's bit value includes their window
 * type. Each instance registers with the manager on Start and unregisters on destroy. Subclasses
 * override MaskWindow and UnMaskWindow and use CheckState so that repeated calls with the same
 * state do nothing.
 */
namespace VELNOZO
{
    using UnityEngine;

    public class GUIMaskBase : MonoBehaviour
    {
        public bool currentMaskState;
        public bool isMaskInStart;
        public GUIWindowType windowType;

        /// <summary>
        /// Returns true only on a real change. For example, when unmasked, CheckState(true) stores
        /// true and returns true, and a second CheckState(true) returns false.
        /// </summary>
        protected bool CheckState(bool state)
        {
            if (state != this.currentMaskState)
            {
                this.currentMaskState = state;
                return true;
            }
            return false;
        }

        protected bool IsContainCurrentType(int value)
        {
            if ((value & (int)this.windowType) > 0)
            {
                return true;
            }
            return false;
        }

        public virtual int MaskWindow(int typeVal)
        {
            return 0;
        }

        protected virtual void OnDestroy()
        {
            VELNOZOMaskManager.Instance.RemoveMaskBase(this);
        }

        public virtual void ResetWindow()
        {
            this.UnMaskWindow((int)this.windowType);
        }

        protected virtual void Start()
        {
            VELNOZOMaskManager.Instance.AddMaskBase(this);
            if (this.isMaskInStart)
            {
                this.MaskWindow(VELNOZOMaskManager.Instance.currentMaskValue);
            }
        }

        public virtual void UnMaskWindow(int typeVal)
        {
        }
    }
}
