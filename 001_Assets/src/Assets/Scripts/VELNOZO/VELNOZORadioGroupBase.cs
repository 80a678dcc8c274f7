using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AdvancedInspector;

namespace VELNOZO
{
    /// <summary>
    /// Shared state and text recoloring for radio groups. It holds the item transforms, the
    /// selected index (starting at -1) and the colors. Subclasses implement SetRadio and call
    /// SetTextColor with the old and new index. Depending on textMode, that recolors the first Text
    /// (plus its Outline) or TMP_Text under each item, or changes nothing.
    /// </summary>
    public abstract class VELNOZORadioGroupBase : MonoBehaviour
    {
        [InspectAttribute]
        [GroupAttribute("components")]
        public Transform[] RadioItemList;

        /// <summary>
        /// -1 means nothing is selected. The color helpers skip any negative index. Non-negative
        /// indices must fit inside RadioItemList or the lookup throws.
        /// </summary>
        protected int _curSelectedIndex = -1;

        /// <summary>
        /// The default eNone leaves labels untouched. eText and eTMP choose which kind of text
        /// component is recolored.
        /// </summary>
        public eTextColorMode textMode = eTextColorMode.eNone;
        public enum eTextColorMode
        {
            eNone,
            eText,
            eTMP
        }

        public abstract void SetRadio(int newSelection);

        [InspectAttribute]
        [GroupAttribute("text color")]
        public Color SelectedTextColor = Color.white;
        [InspectAttribute]
        [GroupAttribute("text color")]
        public Color NormalTextColor = Color.white;

        [InspectAttribute]
        [GroupAttribute("text outline color")]
        public Color SelectedTextOutlineColor = Color.white;
        [InspectAttribute]
        [GroupAttribute("text outline color")]
        public Color NormalTextOutlineColor = Color.white;


        //implement this method if you want to change text color
        public void SetTextColor(int oldSelected, int newSelected)
        {
            // eNone has no case, so it falls through without action.
            switch (textMode)
            {
                case eTextColorMode.eText:
                    _ChangeTextColor(oldSelected, newSelected);
                    break;
                case eTextColorMode.eTMP:
                    _ChangeTMPColor(oldSelected, newSelected);
                    break;
            }
        }

        private void _ChangeTextColor(int oldSelected, int newSelected)
        {
            if (oldSelected >= 0)
            {
                //获取下面的text
                Text tmptext = RadioItemList[oldSelected].GetComponentInChildren<Text>();
                if (tmptext)
                {
                    tmptext.color = NormalTextColor;
                    // The Outline has to sit on the same object as the Text. Without one, only the
                    // fill color changes.
                    Outline tmpoutline = tmptext.GetComponent<Outline>();
                    if (tmpoutline)
                        tmpoutline.effectColor = NormalTextOutlineColor;
                }
            }

            if (newSelected >= 0)
            {
                Text tmptext = RadioItemList[newSelected].GetComponentInChildren<Text>();
                if (tmptext)
                {
                    tmptext.color = SelectedTextColor;
                    Outline tmpoutline = tmptext.GetComponent<Outline>();
                    if (tmpoutline)
                        tmpoutline.effectColor = SelectedTextOutlineColor;
                }
            }
        }

        /// <summary>
        /// This path sets only the fill color. The outline colors are not used for TMP_Text.
        /// </summary>
        private void _ChangeTMPColor(int oldSelected, int newSelected)
        {
            if (oldSelected >= 0)
            {
                //获取下面的text
                TMP_Text tmptext = RadioItemList[oldSelected].GetComponentInChildren<TMP_Text>();
                if (tmptext)
                {
                    tmptext.color = NormalTextColor;
                }
            }

            if (newSelected >= 0)
            {
                TMP_Text tmptext = RadioItemList[newSelected].GetComponentInChildren<TMP_Text>();
                if (tmptext)
                {
                    tmptext.color = SelectedTextColor;
                }
            }
        }
    }
}
