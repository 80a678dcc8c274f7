/*
 * Marks the chosen radio item by sprite. A click passes its index to SetRadio, which ignores the
 * already-selected index. It clears the old item's overrideSprite, gives the new item
 * selecteSprite and recolors both labels through the base class. It then stores the new index.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class VELNOZORadioGroup : VELNOZORadioGroupBase
    {
        [InspectAttribute]
        [GroupAttribute("selection")]
        public Sprite selecteSprite;

        // Use this for initialization
        void Start()
        {
            return;
        }

        public void OnRadioButtonClick(int index)
        {
            SetRadio(index);
        }

        //implement this method if you change Sprites to signal selection
        public void ChangeSprite(int oldSelected, int newSelected)
        {
            // A negative index, such as the initial -1, means there is no previous item to clear.
            if (oldSelected >= 0)
            {
                //unselect
                RadioItemList[oldSelected].GetComponent<Image>().overrideSprite = null;
            }

            if (newSelected >= 0)
            {
                //select
                RadioItemList[newSelected].GetComponent<Image>().overrideSprite = selecteSprite;
            }
        }

        public override void SetRadio(int newSelection)
        {
            if (_curSelectedIndex == newSelection)
                return;

            // Both helpers need the old index, so _curSelectedIndex is updated only after they
            // run.
            ChangeSprite(_curSelectedIndex, newSelection);
            SetTextColor(_curSelectedIndex, newSelection);

            _curSelectedIndex = newSelection;
        }
    }
}
