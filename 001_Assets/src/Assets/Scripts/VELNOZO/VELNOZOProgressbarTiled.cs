/*
 * Shows progress by narrowing a mask's width instead of using a fill amount. Awake records the
 * mask's full size. Each update sets the width to _value/Max of that size and reports the ratio
 * through OnValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOProgressbarTiled : VELNOZOProgressbarBase
    {
        public RawImage progressImage;

        public RectTransform progressMask;
        public Vector2 MaskSize;

        protected override void Awake()
        {
            base.Awake();
            // The full width is captured once, here. UpdateProgressbar scales from it, so Awake
            // must run before any update.
            MaskSize = progressMask.sizeDelta;
        }

        public void Start()
        {
            UpdateProgressbar();
        }

        public override void UpdateProgressbar()
        {
            float t = (float)_value / (float)Max;
            Vector2 sizeDelta = progressMask.sizeDelta;
            // With a full width of 200, _value 45 and Max 90, the width becomes 100. The height
            // stays as it is.
            sizeDelta.x = (float)_value / (float)Max * MaskSize.x;
            progressMask.sizeDelta = sizeDelta;

            if (OnValueChanged != null)
                OnValueChanged(progressText, t, ProgressTextValue);

        }
    }
}
