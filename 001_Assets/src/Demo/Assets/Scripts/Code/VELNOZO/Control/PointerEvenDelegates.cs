/*
 * Delegate types for handlers of pointer up and pointer down events.
 */
using UnityEngine.EventSystems;

namespace VELNOZO
{
    public delegate void OnPointerUpEven(PointerEventData eventData);

    public delegate void OnPointerDownEven(PointerEventData eventData);
}
