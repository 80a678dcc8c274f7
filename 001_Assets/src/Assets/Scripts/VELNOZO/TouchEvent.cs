using UnityEngine;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    // Forwards the pointer's press, release and click on this object to the callbacks set by code.
    public class TouchEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public delegate void TouchDelegate(GameObject go);

        public TouchDelegate OnPressDown;
        public TouchDelegate OnPressUp;
        public TouchDelegate OnClickListen;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnPressDown != null)
            {
                OnPressDown(gameObject);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPressUp != null)
            {
                OnPressUp(gameObject);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClickListen != null)
            {
                OnClickListen(gameObject);
            }
        }
    }
}
