/*
 * A slot item whose click only fires a parameterless OnClickEvent, so the delegate set by
 * SetClickEvent is not called.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    public class VELNOZOSlotItemClicker : VELNOZOSlotItemBase 
    {
        public OnClickHandler OnClickEvent = new OnClickHandler();
        
        public override void OnPointerClick(PointerEventData eventData)
        {
                OnClickEvent.Invoke();           
        }
    }
}
