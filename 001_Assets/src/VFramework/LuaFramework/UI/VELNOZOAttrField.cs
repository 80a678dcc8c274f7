/*
 * Shows an attribute value in the base Value text, either at once or tweened with DOTween from the
 * value shown last. It can also show, in Difference, the target minus the base, formatted by its
 * sign. Both numbers go through Math.Round, which rounds halves to even (2.5 gives 2), before
 * string.Format.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOAttrField : VELNOZOAttrFieldBase
    {
        public Text Difference;
        public VELNOZOImage AttrIcon;
        public string ValueFormat = "{0}";
        public string DifFormatGT = "+{0}";
        public string DifFormatLS = "{0}";
        public string DifFormatEQ = "{0}";
        public float AnimateDuration = 0.5f;

        /// <summary>
        /// The value shown last; the next tween starts from it.
        /// </summary>
        float mValue;
        Tweener mTween;

        public void SetFloatValue(float value, bool animated)
        {
            // Kills a running tween so it cannot overwrite this new value.
            StopTween();
            if (animated && AnimateDuration > 0f)
            {
                // Each tween step calls ShowFloatValue, which also moves mValue.
                mTween = DOTween.To(() => mValue, ShowFloatValue, value, AnimateDuration);
            }
            else
            {
                ShowFloatValue(value);
            }
        }

        public void InitCompareFloatValue(float fBase, float fTarget)
        {
            SetFloatValue(fBase, false);
            // Base 10 and target 13.6 give a diff of 3.6, which rounds to 4 and shows as "+4"
            // through DifFormatGT.
            ShowDifference(fTarget - fBase);
        }

        public void SetCompareFloatValue(float fBase, float fTarget)
        {
            SetFloatValue(fBase, true);
            ShowDifference(fTarget - fBase);
        }

        public void SetAttrIcon(string attrName)
        {
            if (AttrIcon != null)
            {
                AttrIcon.SetIcon(attrName);
            }
        }

        void ShowFloatValue(float value)
        {
            mValue = value;
            SetValue(string.Format(ValueFormat, System.Math.Round(value)));
        }

        void ShowDifference(float diff)
        {
            if (Difference == null)
            {
                return;
            }
            string format = diff > 0f ? DifFormatGT : (diff < 0f ? DifFormatLS : DifFormatEQ);
            Difference.text = string.Format(format, System.Math.Round(diff));
        }

        void StopTween()
        {
            if (mTween != null)
            {
                mTween.Kill();
                mTween = null;
            }
        }

        void OnDestroy()
        {
            // Stops the tween from writing into texts that are being destroyed.
            StopTween();
        }
    }
}
