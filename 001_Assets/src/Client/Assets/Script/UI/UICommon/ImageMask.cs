/*
 * Keeps clicks from passing through the mask unless allowed. On a click it raycasts every UI
 * object under the pointer. If filterPanel is among the hits, the click stops there. Otherwise it
 * is passed on to the other hit objects and OnClickMaskCall fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// 带遮罩的panel(防止点击穿透)
/// </summary>
public class ImageMask : UnityEngine.UI.Image, IPointerClickHandler {

    public UnityEngine.UI.Image filterPanel;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        List<RaycastResult> rayResult = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventData, rayResult);

        bool canTouch = true;
        
        for (int i = 0; i < rayResult.Count; ++i)
        {
            RaycastResult ray = rayResult[i];

            // filterPanel must be assigned. A hit on it blocks both the passed-on clicks and the
            // callback.
            if (ray.gameObject == filterPanel.gameObject)
            {
                canTouch = false;
                rayResult.RemoveAt(i);
                break;
            }
        }

        if ( canTouch )
        {
            for(int i = 0; i < rayResult.Count; ++i)
            {
                RaycastResult ray = rayResult[i];

                // The mask skips itself so that it does not handle the same click again. Each
                // object underneath gets the click directly, and objects without a click handler
                // are passed over by ExecuteEvents.
                if (ray.gameObject != this.gameObject)
                {
                    ExecuteEvents.Execute<IPointerClickHandler>(ray.gameObject, eventData, ExecuteEvents.pointerClickHandler);
                }
            }

            if (OnClickMaskCall != null)
            {
                OnClickMaskCall.Invoke();
            }
        }
    }
    public UnityAction OnClickMaskCall;
}
