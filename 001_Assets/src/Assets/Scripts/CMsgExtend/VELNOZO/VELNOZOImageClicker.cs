/*
 * Image that also receives pointer events. It forwards down, click, up and exit each to its own
 * UnityEvent, so listeners can be attached in the inspector or from code.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace VELNOZO
{
    public class VELNOZOImageClicker : Image, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler
    {
        /// <summary>
        /// These UnityEvent subclasses are marked Serializable so Unity can show and save the
        /// events in the inspector. Up and exit share OnEventHandler.
        /// </summary>
        [Serializable]
        public class OnDownHandler : UnityEvent
        {
        }

        [Serializable]
        public class OnClickHandler : UnityEvent
        {
        }

        [Serializable]
        public class OnEventHandler : UnityEvent
        {
        }

        public OnDownHandler OnDownEvent = new OnDownHandler();
        public OnClickHandler OnClickEvent = new OnClickHandler();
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
