using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    // Raises its events when the pointer goes down on it, clicks it, goes up or leaves it.
    public class VELNOZOClicker : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler
    {
        [Serializable]
        public class OnEventHandler : UnityEvent
        {
        }

        public OnEventHandler OnDownEvent = new OnEventHandler();
        public OnEventHandler OnClickEvent = new OnEventHandler();
        public OnEventHandler OnUpEvent = new OnEventHandler();
        public OnEventHandler OnExitEvent = new OnEventHandler();

        public void OnPointerDown(PointerEventData eventData)
        {
            OnDownEvent.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickEvent.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            OnUpEvent.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnExitEvent.Invoke();
        }
    }
}
