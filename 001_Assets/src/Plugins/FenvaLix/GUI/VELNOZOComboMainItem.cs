/*
 * Combo main item widget that forwards pointer clicks to a settable delegate. It also slides its
 * RectTransform along one anchored axis. Each new tween kills the running one, and mTweener holds
 * only the tween in flight, cleared when that tween completes.
 */
namespace VELNOZO
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using DG.Tweening;

    public class VELNOZOComboMainItem : VELNOZOWidgetBase, IPointerClickHandler
    {
        public OnComboMainItemClickDelegate ePointerClickDelegate;

        public int addExpandColumCount;
        public int MainId = -1;

        /// <summary>
        /// Not serialized, so it starts false on every instance instead of being stored with the
        /// prefab.
        /// </summary>
        [System.NonSerialized]
        public bool isExpanded;

        protected Tweener mTweener;
        public Ease TweenEaseFunc = Ease.OutQuad;
        /// <summary>
        /// Stays at -1 until SetIndex is called.
        /// </summary>
        private int _index = -1;

        public int Index { get { return this._index; } }
        public RectTransform ThisRectTransform { get { return m_thisRectTransform; } }

        public void SetIndex(int index)
        {
            this._index = index;
        }

        public void SetPointerClickEevent(OnComboMainItemClickDelegate e)
        {
            this.ePointerClickDelegate = e;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no delegate set, clicks are ignored.
            if (ePointerClickDelegate != null)
            {
                ePointerClickDelegate(this);
            }
        }

        public void AnchorPosXTween(float x, float duration)
        {
            KillTween();
            mTweener = m_thisRectTransform.DOAnchorPosX(x, duration).SetEase(TweenEaseFunc).OnComplete(this.OnTweenComplete);
        }

        public void AnchorPosYTween(float y, float duration)
        {
            KillTween();
            mTweener = m_thisRectTransform.DOAnchorPosY(y, duration).SetEase(TweenEaseFunc).OnComplete(this.OnTweenComplete);
        }

        private void KillTween()
        {
            if (mTweener != null)
            {
                mTweener.Kill();
            }
            mTweener = null;
        }

        private void OnTweenComplete()
        {
            mTweener = null;
        }
    }
}
