/*
 * Sets a UI Text and resizes a background rectangle to fit it; Content returns the last text set
 * and writes through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOTextArea : MonoBehaviour
    {
        public float mGapX = 1;

        public float mGapY = 1;

        public Text mTextComp;

        public bool mFitHorizontal = true;

        public bool mFitVertical = true;

        public RectTransform mBackgroundRect;

        private string mText;

        public float x_offset = 25;

        [AdvancedInspector.Inspect]
        public string Content
        {
            get { return mText; }
            set { SetText(value); }
        }

        public Color color { get { return mTextComp.color; } set { mTextComp.color = value; } }

        public virtual void SetText(string str)
        {
            // Setting the same string skips both the text update and the resize; this includes
            // null while nothing has been set yet.
            if (mText == str || mTextComp == null)
            {
                return;
            }
            mText = str;
            mTextComp.text = str;
            Vector2 size = mBackgroundRect.sizeDelta;
            if (mFitHorizontal)
            {
                Vector2 textSize = mTextComp.rectTransform.sizeDelta;
                // When the text overflows its own rect, the background takes the rect width plus
                // x_offset, so a rect of 200 with a preferred width of 250 gives 225. Otherwise it
                // takes the preferred width plus mGapX, so a preferred width of 120 gives 121.
                if (textSize.x < mTextComp.preferredWidth)
                {
                    size.x = textSize.x + x_offset;
                }
                else
                {
                    size.x = mTextComp.preferredWidth + mGapX;
                }
            }

            if (mFitVertical)
                size.y = mTextComp.preferredHeight + mGapY;
            mBackgroundRect.sizeDelta = size;
        }

        public void GetContentSize(out float x, out float y)
        {
            Vector2 size = mBackgroundRect.sizeDelta;
            x = size.x; y = size.y;
        }
    }
}
