// Stand-in for Unity's UnityEngine.UI.Mask (engine not available here): called members only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField] private bool m_ShowMaskGraphic = true;

        protected Mask()
        {
        }

        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Only points inside the mask's rectangle reach what it masks.
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return true;
            }
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
