using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    // Raises OnClickEvent when the pointer clicks this UI object.
    public class VELNOZOClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent OnClickEvent = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickEvent.Invoke();
        }
    }
}
