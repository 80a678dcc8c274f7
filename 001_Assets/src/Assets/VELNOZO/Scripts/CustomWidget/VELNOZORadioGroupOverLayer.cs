/*
 * Puts one shared highlight transform over whichever radio item is selected. SetRadio, called
 * directly or through OnRadioButtonClick, does nothing when the index is already selected.
 * Otherwise it updates text colors and the highlight while _curSelectedIndex still holds the old
 * index, so both helpers get the old and new values, and only then stores the new index.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    //RadioGroup的彩色覆盖层实现方式 比如睡眠按键组选中的时候光圈就是覆盖的实现方式
    public class VELNOZORadioGroupOverLayer : VELNOZORadioGroupBase
    {
        [Inspect, Group("selection")]
        public Transform SelectTransfrom;
        [Inspect, Group("selection")]
        public int SelectTransfromSiblingIndex;
        
        #region internal 
         
         void Start()
         {
             
         }
       
         public void OnRadioButtonClick(int index)
         {
             SetRadio(index);
         }
         private void SetSelectedImage(int old_select,int new_select)
         {
             // A negative index means no selection: the highlight is hidden but stays under the
             // last item it was on.
             if (new_select>=0)
             {
                 Transform new_p = RadioItemList[new_select];

                 SelectTransfrom.transform.SetParent(new_p, false);
                 // Turning it off and on again after reparenting makes its OnDisable and OnEnable
                 // run under the new parent.
                 SelectTransfrom.gameObject.SetActive(false);
                 SelectTransfrom.gameObject.SetActive(true);
                 // The sibling index is relative to the new parent's children, so it must be set
                 // after SetParent.
                 SelectTransfrom.SetSiblingIndex(this.SelectTransfromSiblingIndex);



             }
             else
             {
                 SelectTransfrom.gameObject.SetActive(false);
             }
         }
       
         #endregion

        public override void SetRadio(int newSelection)
        {
            if (_curSelectedIndex == newSelection) return;

            SetTextColor(_curSelectedIndex, newSelection);
            SetSelectedImage(_curSelectedIndex, newSelection);

            _curSelectedIndex = newSelection;
        }
    }
}
