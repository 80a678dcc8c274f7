/*
 * A bag slot that switches its lock panels, up icon, bind icon, name text and new flag on and off.
 * Most setters do nothing when their reference is unassigned. ClearItem resets the slot: it passes
 * -1 or null to the item setters and hides both icons. On pointer-up it passes the click count,
 * item id and the slot itself to ePointerUpDelegate. When a scroll view is set, that call is
 * dropped while the view is scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using VELNOZO;

namespace VELNOZO
{
    public class BagGridItem : VELNOZOSlotItemBase
    {
        [System.NonSerialized]
        public BagScrollView scrollView;

        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public GameObject lockPanel;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public GameObject unlockPanel;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public GameObject upIcon;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public GameObject bindIcon;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public bool isLock = true;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public Text lockText;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public Text nameText;
        [AdvancedInspector.Inspect, AdvancedInspector.Group("components")]
        public GameObject newFlag;
        
        /// <summary>
        /// The lock and unlock panels always take opposite states: true shows lockPanel and hides
        /// unlockPanel.
        /// </summary>
        public void SetIsLock(bool b)
        {
            isLock = b;
            if (lockPanel != null)
                lockPanel.SetActive(b);
            if(unlockPanel != null)
                unlockPanel.SetActive(!b);
        }

        public void SetUpIconActive(bool b)
        {
            if (upIcon != null)
                upIcon.SetActive(b);
        }

        public void SetBindIconActive(bool b)
        {
            if (bindIcon != null)
                bindIcon.SetActive(b);
        }

        public override void ClearItem()
        {
            SetSeries(-1);
            SetItemCount(-1);
            SetItemID(-1);
            // The string cast chooses the string overload of SetIcon for the null argument.
            SetIcon((string)null);
            // Null hides the name text instead of showing an empty label.
            SetItemName(null);
            SetIconQuality(-1);
            SetUpIconActive(false);
            SetBindIconActive(false);
        }

        public void SetLockText(string text)
        {
            // The text object is switched on every call, and a null text leaves the earlier string
            // in place.
            if (lockText.gameObject.activeSelf == false)
                lockText.gameObject.SetActive(true);
            if (text != null)
                lockText.text = text;
        }

        public void SetItemName(string text)
        {
            if (nameText == null)
                return;
            // Only null hides the text; an empty string still shows it, with no visible text.
            if (text == null)
                nameText.gameObject.SetActive(false);
            else
            {
                nameText.gameObject.SetActive(true);
                nameText.text = text;
            }
        }

        public void SetNewFlag(bool flag)
        {
            if (newFlag != null)
                newFlag.SetActive(flag);
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (scrollView != null)
            {
                // Ignores taps made while the attached scroll view is moving, so a drag does not
                // count as a click.
                if(!scrollView.isScrolling)
                    if(ePointerUpDelegate != null)
                        ePointerUpDelegate(eventData.clickCount, itemId, this);
            }
            else
            {
                if (ePointerUpDelegate != null)
                    ePointerUpDelegate(eventData.clickCount, itemId, this);
            }
        }
    }
}
