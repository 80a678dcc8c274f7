/*
 * Forwards every pointer click that the EventSystem delivers to this object to the listeners
 * registered on OnClickEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    public class VELNOZOClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent OnClickEvent = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickEvent.Invoke();
        }
    }
}
