/*
 * Slides this element along x to follow the fill of Progressbar: each LateUpdate maps Value/Max to
 * a position between StartPositionX and EndPositionX, and y is kept.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class VELNOZOProgressbarPointer : MonoBehaviour
    {
        public VELNOZOProgressbar Progressbar;
        public float StartPositionX;
        public float EndPositionX;

        RectTransform mRectTransform;
        RectTransform mProgressbarRectTransform;

        void Awake()
        {
            mRectTransform = GetComponent<RectTransform>();
            mProgressbarRectTransform = Progressbar.GetComponent<RectTransform>();
        }

        //完成绘制之后再画
        void LateUpdate()
        {
            // For Value 25 and Max 100, t is 0.25 (a quarter of the way). Mathf.Lerp clamps t, so
            // a value of -1 (never set) places the pointer at StartPositionX.
            float t = (float)Progressbar.Value / (float)Progressbar.Max;
            Vector2 p = mRectTransform.anchoredPosition;
            float x = Mathf.Lerp(StartPositionX, EndPositionX, t);
            p.x = x;

            mRectTransform.anchoredPosition = p;
        }
    }
}
