/*
 * A shop cell that holds components and two integer ids set in the inspector, and forwards its
 * button click to one registered callback. Clicks pass along itemID and the cell itself.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using UnityEngine.EventSystems;
using TMPro;

namespace VELNOZO
{
	public class ShopPackCell : MonoBehaviour
	{
		[AdvancedInspector.InspectAttribute]
		[AdvancedInspector.GroupAttribute("components")]
		public VELNOZOSlotItemBase slotItem;

		[AdvancedInspector.InspectAttribute]
		[AdvancedInspector.GroupAttribute("components")]
		public VELNOZOIcon icon;
		
		[AdvancedInspector.InspectAttribute]
		[AdvancedInspector.GroupAttribute("components")]
		public Text txtMoney;
		
		[AdvancedInspector.InspectAttribute]
		[AdvancedInspector.GroupAttribute("components")]
		public int itemID;
		
		[AdvancedInspector.InspectAttribute]
		[AdvancedInspector.GroupAttribute("components")]
		public int id;

        public delegate void OnBtnClickDelegate(int itemID,ShopPackCell selfCell);
        /// <summary>
        /// Only one handler is kept: each SetBtnClickEvent call replaces the previous one, and
        /// passing null stops forwarding.
        /// </summary>
        OnBtnClickDelegate onBtnClickDelegate;

        public void SetBtnClickEvent(OnBtnClickDelegate e)
        {
            onBtnClickDelegate = e;
        }

        /// <summary>
        /// Does nothing until a handler is set, and it passes itemID rather than id.
        /// </summary>
        public void OnBtnClick()
        {
            if (onBtnClickDelegate != null)
            {
                onBtnClickDelegate(itemID, this);
            }
        }


	}
}
