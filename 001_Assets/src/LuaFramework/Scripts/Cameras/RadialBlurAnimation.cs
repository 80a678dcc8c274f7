/*
 * Plays a radial blur pulse with DOTween. Startup sets the blur to its start strength, tweens it
 * up to the middle value, holds it there, then tweens to the end value and disables the blur. With
 * the defaults that is 0 to 0.1 over one second, one second held, and back to 0 over one second.
 */
using UnityEngine;
using DG.Tweening;

namespace Cameras
{
    public class RadialBlurAnimation : MonoBehaviour
    {
        public float StrengthStart = 0f;
        public float StrengthMid = 0.1f;
        public float StrengthEnd = 0f;

        public Ease StrengthStartEase = Ease.OutQuad;
        public Ease StrengthEndEase = Ease.OutQuad;
        public float StrengthStartDuration = 1f;
        public float StrengthMidDuration = 1f;
        public float StrengthEndDuration = 1f;

        private Colorful.RadialBlur mBlur;
        private Sequence mSequence;

        public bool IsPlaying
        {
            // True from Startup until the sequence completes or is stopped.
            get { return mSequence != null; }
        }

        public void Startup()
        {
            // Stopping first keeps two sequences from driving the same strength.
            StopSequence();
            if (mBlur == null)
            {
                mBlur = GetComponent<Colorful.RadialBlur>();
                if (mBlur == null)
                {
                    mBlur = gameObject.AddComponent<Colorful.RadialBlur>();
                }
            }
            mBlur.enabled = true;
            mBlur.Strength = StrengthStart;
            // The tween lambdas read and write the strength through this local.
            Colorful.RadialBlur blur = mBlur;
            mSequence = DOTween.Sequence();
            mSequence.Append(DOTween.To(() => blur.Strength, x => blur.Strength = x, StrengthMid, StrengthStartDuration).SetEase(StrengthStartEase));
            mSequence.AppendInterval(StrengthMidDuration);
            mSequence.Append(DOTween.To(() => blur.Strength, x => blur.Strength = x, StrengthEnd, StrengthEndDuration).SetEase(StrengthEndEase));
            mSequence.OnComplete(OnFinished);
        }

        private void OnFinished()
        {
            mSequence = null;
            if (mBlur != null)
            {
                mBlur.enabled = false;
            }
        }

        private void StopSequence()
        {
            if (mSequence != null)
            {
                // Kill(false) skips OnComplete, so the blur stays enabled here; OnDisable turns it
                // off itself.
                mSequence.Kill(false);
                mSequence = null;
            }
        }

        void OnDisable()
        {
            StopSequence();
            if (mBlur != null)
            {
                mBlur.enabled = false;
            }
        }
    }
}
