/*
 * A pooled combo sub-item that passes pointer down, up and click events to single assignable
 * callbacks, handing itself over so a listener can read its Index, Mainindex and SubId. OnCreate
 * activates it under a parent at a local position and sets its index, AnchorPosYTween animates its
 * vertical anchor, and OnRecycle stops any tween and deactivates it. At most one vertical tween
 * runs at a time, tracked in mTweener.
 */
namespace VELNOZO
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using DG.Tweening;

    public class VELNOZOComboSubItem : VELNOZOWidgetBase,IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
    {
        public delegate void OnPointerDownDelegate(VELNOZOComboSubItem item);
        public delegate void OnPointerUpDelegate(VELNOZOComboSubItem item);

        public OnPointerDownDelegate ePointerDownDelegate;
        public OnPointerUpDelegate ePointerUpDelegate;
        public OnComboSubItemClickDelegate ePointerClickDelegate;

        protected Tweener mTweener;
        private Tweener boxTweener;
        public Ease TweenEaseFunc = Ease.OutQuad;
        /// <summary>
        /// -1 marks an index not yet assigned; SetIndex and SetMainIndex fill the first two.
        /// </summary>
        private int _index = -1;
        private int _mainindex = -1;
        private int _subId = -1;

        public int Index { get { return this._index; } }
        public int Mainindex { get { return this._mainindex; } }
        public int SubId { get { return this._subId; } }
        public RectTransform ThisRectTransform { get { return m_thisRectTransform; } }

        /// <summary>
        /// Assigning with = replaces any earlier listener rather than adding another one.
        /// </summary>
        public void SetPointerUpEevent(OnPointerUpDelegate e)
        {
            this.ePointerUpDelegate = e;
        }

        public void SetPointerDwownEevent(OnPointerDownDelegate e) {
            this.ePointerDownDelegate = e;
        }

        public void SetPointerClickEevent(OnComboSubItemClickDelegate e)
        {
            this.ePointerClickDelegate = e;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (ePointerClickDelegate != null)
            {
                ePointerClickDelegate(this);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.ePointerUpDelegate != null)
            {
                this.ePointerUpDelegate(this);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (this.ePointerDownDelegate != null)
            {
                this.ePointerDownDelegate(this);
            }
        }

        public void SetIndex(int index)
        {
            this._index = index;
        }

        public void SetMainIndex(int index)
        {
            this._mainindex = index;
        }

        public void OnCreate(Transform parent, Vector3 position,int index)
        {
            base.gameObject.SetActive(true);
            // Passing false keeps local layout values, so the localPosition set next is relative
            // to the new parent.
            base.transform.SetParent(parent,false);
            this.m_thisRectTransform.localPosition = position;
            this.SetIndex(index: index);
        }

        public void AnchorPosYTween(float y,float duration)
        {
            // Killing the running tween stops two tweens fighting over anchored y; a new call to
            // y=100 mid-way through a tween to 50 starts from the item's current position.
            if (mTweener != null)
            {
                mTweener.Kill();
            }
            mTweener = m_thisRectTransform.DOAnchorPosY(y, duration).SetEase(TweenEaseFunc).OnComplete(this.OnTweenComplete);
        }

        private void OnTweenComplete()
        {
            // Clearing the reference lets the next tween or OnRecycle skip Kill on a tweener that
            // has already finished.
            mTweener = null;
        }

        public void OnRecycle()
        {
            // The tween is stopped before deactivating so it no longer moves an item returned to
            // the pool.
            if (mTweener != null)
            {
                mTweener.Kill();
            }
            mTweener = null;
            base.gameObject.SetActive(false);
        }
    }
}
