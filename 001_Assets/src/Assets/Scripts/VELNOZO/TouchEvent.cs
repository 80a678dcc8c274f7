/*
 * Forwards Unity pointer down, up and click events on this object to three optional listener
 * fields, passing the game object itself rather than the event data. A null listener makes that
 * event a no-op. The listeners are plain delegate fields, so assigning one replaces any earlier
 * handler, while += adds to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public delegate void TouchEventListener(GameObject go);

    public TouchEventListener OnPressDown;
    public TouchEventListener OnPressUp;
    public TouchEventListener OnClickListen;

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
