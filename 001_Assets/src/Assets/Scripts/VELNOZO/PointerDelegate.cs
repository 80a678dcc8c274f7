/*
 * Delegate type for handlers that receive a Unity pointer event's data.
 */
using UnityEngine.EventSystems;

public delegate void PointerDelegate(PointerEventData eventData);
