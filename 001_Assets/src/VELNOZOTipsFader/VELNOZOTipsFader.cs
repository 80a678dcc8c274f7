/*
 * Each time the object is enabled, fades its CanvasGroup in from transparent, waits, fades it back
 * out and then deactivates the object. With the defaults the tip is gone about 4 seconds after
 * enabling (0.5 + 3 + 0.5).
 */
using UnityEngine;
using DG.Tweening;

namespace VELNOZO
{
    public class VELNOZOTipsFader : MonoBehaviour
    {
        const float _fadeInTime = 0.5f;
        const float _fadeOutTime = 0.5f;
        const float _delayTime = 3f;

        public CanvasGroup mCanvasGroup;
        public float FadeinTime = _fadeInTime;
        public float FadeoutTime = _fadeOutTime;
        public float Delay = _delayTime;

        private Sequence mSequence;

        private void OnEnable()
        {
            mCanvasGroup.alpha = 0f;
            if (mSequence != null)
            {
                // Killing without completing drops the old sequence's Hide callback, so it cannot
                // deactivate the restarted tip.
                mSequence.Kill(false);
                mSequence = DOTween.Sequence();
            }
            else
            {
                mSequence = DOTween.Sequence();
            }
            mSequence.Append(mCanvasGroup.DOFade(1, FadeinTime));
            mSequence.Append(mCanvasGroup.DOFade(0, FadeoutTime).SetDelay(Delay));
            mSequence.AppendCallback(Hide);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
            mSequence = null;
        }
    }
}
