/*
 * Hides list items that lie outside a viewport. Setting NeedUpdateClip makes the next LateUpdate
 * run one clip pass, which tests each item against the Content offset and the ViewPort size along
 * one axis. The pass reports each result through OnItemClipped and records the first and last
 * visible indices. RefreshVisible then calls OnItemRefresh across that range, running a pass first
 * when the bounds are unset.
 */
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

namespace VELNOZO
{
    public class VELNOZOListClipper : MonoBehaviour
    {
        // 子项
        [NoToLua]
        public List<RectTransform> ItemList = new List<RectTransform>();

        /// <summary>
        /// Cleared at the start of each pass, so one request yields one pass.
        /// </summary>
        protected bool mNeedUpdateClip = false;

        public RectTransform ViewPort;

        public RectTransform Content;

        /// <summary>
        /// A value of -1 means no visible item. Both bounds are reset to -1 at the start of every
        /// pass.
        /// </summary>
        [NoToLua]
        public int TopBound = -1;

        [NoToLua]
        public int BottomBound = -1;

        [NoToLua]
        public bool IsVertical = true;

        /// <summary>
        /// Picks which formula ClipVertical uses; horizontal clipping has only one.
        /// </summary>
        [NoToLua]
        public bool IsTopDown = true;

        private float fTimePassed;

        public bool NeedUpdateClip
        {
            get { return mNeedUpdateClip; }
            set { mNeedUpdateClip = value; }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void LateUpdate()
        {
            this.UpdateClip();
        }

        protected void UpdateClip()
        {
            if (!mNeedUpdateClip)
                return;

            mNeedUpdateClip = false;

            if (IsVertical)
            {
                ClipVertical();
            }
            else
            {
                ClipHorizontal();
            }
        }

        private void ClipVertical()
        {
            if (IsTopDown)
            {
                Vector2 contentPostion = Content.anchoredPosition;
                float contentHeight = Content.sizeDelta.y;
                float clipHeight = ViewPort.rect.height;
                float clipBorder = contentPostion.y;

                TopBound = -1;
                BottomBound = -1;

                // ScrollRect的移动内容是正的，但是实际rect内容是左负右正，下负上正
                for (int i = 0; i < ItemList.Count; ++i)
                {
                    RectTransform rectTransform = ItemList[i];
                    Vector2 itemPosition = rectTransform.anchoredPosition;
                    // An item is hidden when its far edge is above the visible top or its near
                    // edge is past the bottom. With content y 100 and viewport height 300, an item
                    // at y -50 with height 40 gives 90 < 100 and is clipped. An item at y -150
                    // gives 190 and 50 < 300, so it stays visible.
                    if (-(itemPosition.y - rectTransform.sizeDelta.y) < clipBorder ||
                        -(contentPostion.y + itemPosition.y) > clipHeight)
                    {
                        this.OnItemClipped(rectTransform, i, false);
                    }
                    else
                    {
                        // TopBound keeps the first visible index and BottomBound the last. If the
                        // visible items are not contiguous, the range also spans the hidden ones
                        // between them.
                        if (i > TopBound && TopBound < 0)
                            TopBound = i;
                        if (i > BottomBound)
                            BottomBound = i;
                        this.OnItemClipped(rectTransform, i, true);
                    }
                }
            }
            else
            {
                Vector2 contentPostion = Content.anchoredPosition;
                float contentHeight = Content.sizeDelta.y;
                float clipHeight = ViewPort.rect.height;
                float clipBorder = contentPostion.y;

                TopBound = -1;
                BottomBound = -1;

                // ScrollRect的移动内容是正的，但是实际rect内容是左负右正，下负上正
                for (int i = 0; i < ItemList.Count; ++i)
                {
                    RectTransform rectTransform = ItemList[i];
                    Vector2 itemPosition = rectTransform.anchoredPosition;
                    // Bottom-up variant: positions are added to the content offset instead of
                    // negated.
                    if (
                        (contentPostion.y + itemPosition.y + rectTransform.sizeDelta.y) < clipBorder ||
                        (contentPostion.y + itemPosition.y) > clipHeight)
                    {
                        this.OnItemClipped(rectTransform, i, false);
                    }
                    else
                    {
                        if (i > TopBound && TopBound < 0)
                            TopBound = i;
                        if (i > BottomBound)
                            BottomBound = i;
                        this.OnItemClipped(rectTransform, i, true);
                    }
                }
            }
        }

        public void RefreshVisible()
        {
            // Runs a pass immediately when no bounds exist yet. If there is still no visible item,
            // nothing is refreshed.
            if (TopBound == -1 || BottomBound == -1)
            {
                NeedUpdateClip = true;
                UpdateClip();

                if (TopBound == -1 || BottomBound == -1)
                {
                    return;
                }
            }

            for (int i = TopBound; i <= BottomBound; ++i)
            {
                RectTransform rectTransform = ItemList[i];
                this.OnItemRefresh(rectTransform, i);
            }
        }

        private void ClipHorizontal()
        {
            Vector2 contentPostion = Content.anchoredPosition;
            float contentWidth = Content.sizeDelta.x;
            float clipWidth = ViewPort.sizeDelta.x;
            float clipBorder = contentPostion.x;

            TopBound = -1;
            BottomBound = -1;

            // ScrollRect的移动内容是正的，但是实际rect内容是左负右正，下负上正
            for (int i = 0; i < ItemList.Count; ++i)
            {
                RectTransform rectTransform = ItemList[i];
                Vector2 itemPosition = rectTransform.anchoredPosition;
                // Applies the top-down vertical test to x. An item is hidden when its far edge is
                // before the content offset or its near edge is beyond the viewport width.
                if (-(itemPosition.x - rectTransform.sizeDelta.x) < clipBorder
                    || -(contentPostion.x + itemPosition.x) > clipWidth)
                {
                    this.OnItemClipped(rectTransform, i, false);
                }
                else
                {
                    if (i > TopBound && TopBound < 0)
                        TopBound = i;
                    if (i > BottomBound)
                        BottomBound = i;
                    this.OnItemClipped(rectTransform, i, true);
                }
            }
        }

        /// <summary>
        /// The default hook toggles the item's GameObject. An override replaces that SetActive
        /// call.
        /// </summary>
        public virtual void OnItemClipped(RectTransform rect, int index, bool result)
        {
            rect.gameObject.SetActive(result);
        }

        /// <summary>
        /// Empty hook that RefreshVisible calls for each index from TopBound to BottomBound.
        /// </summary>
        public virtual void OnItemRefresh(RectTransform rect, int index)
        {
        }
    }
}
