/*
 * Base component for one floating combat text on the UI. Initialize caches the RectTransform and
 * stores a kerning table of per-character-pair offsets. SetText and SetColor are empty hooks that
 * subclasses override to draw the string.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VELNOZO
{
    /// <summary>
    /// UI的战斗文本基类，必须实现Initialize、SetText和SetColor函数。
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class CSGUIHUDText : MonoBehaviour
    {
        public RectTransform this_rectTransform;

        public RectTransform parent_rectTranform;

        public float TextWidth;

        /// <summary>
        /// Indexed by the first character, then the second. This class only stores the table;
        /// subclasses decide how to apply it.
        /// </summary>
        protected Dictionary<char, Dictionary<char, float>> mKerning;

        internal Color BaseColor = Color.white;

        public virtual void Initialize(Dictionary<char, Dictionary<char, float>> k)
        {
            if (this_rectTransform == null)
            {
                this_rectTransform = GetComponent<RectTransform>();
            }

            mKerning = k;
        }

        public virtual void SetText(string text)
        {
        }

        public virtual void SetColor(Color color)
        {
        }
    } 
}
