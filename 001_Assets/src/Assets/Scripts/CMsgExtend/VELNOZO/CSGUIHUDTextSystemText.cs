/*
 * Shows combat text through a standard UI Text. Initialize only caches the RectTransform and,
 * unlike the base, does not store the kerning table. SetText and SetColor write straight to mText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VELNOZO
{
    public class CSGUIHUDTextSystemText : CSGUIHUDText
    {
        public Text mText;

        public override void Initialize(Dictionary<char, Dictionary<char, float>> k)
        {
            if (this_rectTransform == null)
            {
                this_rectTransform = GetComponent<RectTransform>();
            }
        }

        public override void SetText(string text)
        {
            mText.text = text;
        }

        public override void SetColor(Color color)
        {
            mText.color = color;
        }
    } 
}
