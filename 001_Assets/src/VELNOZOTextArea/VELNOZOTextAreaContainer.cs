/*
 * Extends the text area so that its own RectTransform also follows the background size, plus
 * SizeOffset.
 */
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOTextAreaContainer : VELNOZOTextArea
    {
        /// <summary>
        /// 容器 的SizeOffset偏移
        /// </summary>
		public Vector2 SizeOffset = Vector2.zero;

        public override void SetText(string str)
        {
            base.SetText(str);

			var rectTrans = GetComponent<RectTransform>();
			// This runs even when the base call skipped an unchanged text.
			rectTrans.sizeDelta = mBackgroundRect.sizeDelta + SizeOffset;
        }
    }
}
