/*
 * Forwards pointer down and pointer up events received by this object to any listeners subscribed
 * to its two events, and does nothing when none are subscribed.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace VELNOZO
{
    public class PointerEvenDisapather : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// Unity's EventSystem sends the up event to the object that received the matching press.
        /// </summary>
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

        public event OnPointerUpEven onPointerUpEven;

        public event OnPointerDownEven onPointerDownEven;
    }
}
