/*
 * Forwards Unity EventSystem pointer up, down and click callbacks to three matching private
 * events. Each handler raises its event only when something has subscribed, and passes the
 * PointerEventData through unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Debugger;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    //专门用于响应EventSystem中的消息
    public class VELNOZOPointerEvenDisapather : MonoBehaviour, CSGUIIPointerClickEvent, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// The three delegate types share the same PointerEventData signature and differ only in
        /// which event they type.
        /// </summary>
        public delegate void OnPointerClickHandler(PointerEventData eventData);
        public delegate void OnPointerDownEven(PointerEventData eventData);
        public delegate void OnPointerUpEven(PointerEventData eventData);

        /// <summary>
        /// The events start null, so the handlers below check them and do nothing when nothing has
        /// subscribed.
        /// </summary>
        private event OnPointerUpEven onPointerUpEven = null;
        private event OnPointerDownEven onPointerDownEven = null;
        private event OnPointerClickHandler onPointerClickEvent = null;
        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointerUpEven != null)
            {
                onPointerUpEven(eventData);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDownEven != null)
            {
                onPointerDownEven(eventData);
            }
        }

        /// <summary>
        /// EventSystem calls this only when press and release land on the same object.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (onPointerClickEvent != null)
            {
                onPointerClickEvent(eventData);
            }
        }
    }
}
