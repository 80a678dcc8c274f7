/*
 * Runs a grid of main items where clicking one opens an insert panel of sub items beside it or
 * below it, and pushes the following items aside with DOTween animations. CreateGridsWithStyle
 * sets the orientation and the callbacks and wires every main item to OnItemClick. A click first
 * collapses any open insert through a Reverse method. The Expand callback then grows the content,
 * scrolls it so the selected item lines up with standardGridRtf, and InsertColumItem fills the
 * panel from a pool of sub item objects and tweens it open. The mIsExpending and mIsCollapsing
 * flags block new clicks until tween completion callbacks clear them.
 */
namespace VELNOZO
{
    using System;
    using System.Collections.Generic;
    using AdvancedInspector;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// gridList, cachRrect, itemWidth, itemHeight, contentWidth and contentHight come from
    /// BaseScrollView; this class only adds extra size to cachRrect and restores it.
    /// </summary>
    public class VELNOZOComboScrollView : BaseScrollView
    {
        /// <summary>
        /// World-space reference point: on expand the content is moved so the selected main item's
        /// world position matches this transform's.
        /// </summary>
        [Inspect, Group("components")]
        public RectTransform standardGridRtf;
        [Inspect, Group("components")]
        public ScrollRect scrollRect;
        /// <summary>
        /// Parent of the sub items; activated when the insert opens and deactivated when it
        /// collapses.
        /// </summary>
        [Inspect, Group("components")]
        public GameObject insertPanel;
        /// <summary>
        /// Sized to the insert width or height, placed next to the selected main item, and scaled
        /// from 0 to 1 along the layout axis to animate opening.
        /// </summary>
        [Inspect, Group("components")]
        public RectTransform insertRtf;
        [Inspect, Group("components")]
        public GameObject subPrefab;
        /// <summary>
        /// Copied from the base item size in Start; used to place the insert and in the end-of-list
        /// padding.
        /// </summary>
        [HideInInspector]
        public int mainItemHight;
        [HideInInspector]
        public int mainItemWildth;
        /// <summary>
        /// Size of one sub item, used both for sub item positions and for the insert size.
        /// </summary>
        [Inspect, Group("components")]
        public int subItemWildth;
        [Inspect, Group("components")]
        public int subItemHight;
        /// <summary>
        /// Visible scroll area size, used only to pad the insert when one of the last five items is
        /// expanded.
        /// </summary>
        [Inspect, Group("components")]
        public int ScollRectWildth;
        [Inspect, Group("components")]
        public int ScollRectHight;

        /// <summary>
        /// Completion callbacks stored for the pending insert or reverse tween; each new call
        /// overwrites the previous one.
        /// </summary>
        private InsertFinished mInsertFinished;
        private ReverseFinished mReverseFinished;
        private ReBindItemFinished mReBindItemFinished;

        public Ease TweenEaseFunc = Ease.OutQuad;
        public Ease ExpendTweenEaseFunc = Ease.OutQuad;

        /// <summary>
        /// Main item whose insert is open or opening; null until the first click.
        /// </summary>
        private VELNOZOComboMainItem mSelectedItem;
        /// <summary>
        /// Sub items currently under insertPanel; they go back to mSubItemPool on collapse.
        /// </summary>
        private List<VELNOZOComboSubItem> mSubItemList = new List<VELNOZOComboSubItem>();
        /// <summary>
        /// Handle of the most recent insert or content tween only; the per-item position tweens
        /// aren't kept here.
        /// </summary>
        private Tweener mExpendTweener;

        /// <summary>
        /// While either flag is true, OnItemClick ignores clicks; the expand callbacks clear
        /// mIsCollapsing, EndExpending clears mIsExpending, FinishedExpand clears both.
        /// </summary>
        private bool mIsExpending = false;
        private bool mIsCollapsing = false;

        /// <summary>
        /// Insert size along the layout axis; _old_insertHight keeps the previous height so a
        /// rebind can move items by the difference.
        /// </summary>
        private int _insertWildth = 0;
        private int _insertHight = 0;
        private int _old_insertHight =0;

        /// <summary>
        /// World position of standardGridRtf recorded at each expand.
        /// </summary>
        private float _startPosX = -1f;
        private float _startPosY = -1f;
        /// <summary>
        /// Tween length in seconds; the non-last reverse path sets it to 0.2 or 0.3 and that value
        /// carries into later tweens.
        /// </summary>
        private float _duration = 0.3f;
        private float _addContendHight;
        private float _addContendWildth;

        /// <summary>
        /// Number of sub items for the current main item, taken from addExpandColumCount on click.
        /// </summary>
        private int _addSubItemCount = -1;
        private int _curMainId = -1;
        private int _curMainIndex = -1;
        /// <summary>
        /// Pixel layout constants per axis: a leading offset per sub item, a negative spacing that
        /// pulls sub items closer together, and trailing padding after the last one.
        /// </summary>
        private int _startOffetX = 25;
        private int _startOffetY = 25;
        private int _spaceOffsetX = -20;
        private int _spaceOffsetY = -20;
        private int _endOffetX = 35;
        private int _endOffetY = 35;
        /// <summary>
        /// Index of the main item the insert follows; set by InsertColumItem and read by the
        /// reverse and rebind methods to know which items to move back.
        /// </summary>
        private int _insertStarIndex = -1;
        private int _addCount = -1;
        /// <summary>
        /// Inactive sub item objects kept for reuse; InsertColumItem and RebindSubItemCountVertical
        /// dequeue from here before instantiating subPrefab.
        /// </summary>
        private Queue<GameObject> mSubItemPool = new Queue<GameObject>();
        private bool _isHorizontal;

        /// <summary>
        /// Caller callbacks given to CreateGridsWithStyle; any of them may be null and is then
        /// skipped.
        /// </summary>
        private OnComboMainItemClickDelegate _mainItemClickCB;
        private OnComboSubItemClickDelegate _subItemClickCB;
        private OnComboMainItemClickDelegate _onMainItemCreatedCB;
        private OnComboSubItemClickDelegate _onSubItemCreatedCB;

        /// <summary>
        /// Copies the base item size into the main item fields used for insert placement and
        /// padding.
        /// </summary>
        void Start()
        {
            mainItemWildth = itemWidth;
            mainItemHight = itemHeight;
          
        }

        /// <summary>
        /// Stores the orientation and the callbacks before building, since the bind lambda and
        /// later clicks read them. Each grid from BindData gets its list index as Index, which the
        /// expand code later uses to find it in gridList. The created callback runs after the click
        /// handler is attached.
        /// </summary>
        public virtual void CreateGridsWithStyle(bool isHorizontal,int row = 0,int colum =0,bool IsHalfAnhorX =false,bool IsReSetCenteLocalPos = true,
            OnComboMainItemClickDelegate mainItemClickCB = null, OnComboSubItemClickDelegate subItemClickCB = null,
            OnComboMainItemClickDelegate onMainItemCreatedCB =null ,OnComboSubItemClickDelegate onSubItemCreatedCB= null)
        {
            _isHorizontal = isHorizontal;
            _mainItemClickCB = mainItemClickCB;
            _subItemClickCB = subItemClickCB;
            _onMainItemCreatedCB = onMainItemCreatedCB;
            _onSubItemCreatedCB = onSubItemCreatedCB;

            this.CreateGrids(row, colum, IsHalfAnhorX, IsReSetCenteLocalPos);
            this.BindData((gridList) =>
            {
                for (int i = 0; i < gridList.Count; i++)
                {
                    var tempGrid = gridList[i].GetComponent<VELNOZOComboMainItem>();
                    tempGrid.SetIndex(index: i);
                    tempGrid.SetPointerClickEevent(OnItemClick);
                    if (_onMainItemCreatedCB != null)
                    {
                        _onMainItemCreatedCB(tempGrid);
                    }
                }
            });
        }

        /// <summary>
        /// Picks one of four cases. With A open, clicking B sets both flags, collapses A's insert,
        /// then ExpandCallback opens B. Clicking A again while it is open collapses it, and
        /// FinishedExpand clears the flags. Clicking A while it is closed expands it. With nothing
        /// selected yet, B expands directly. The caller's click callback runs in every case except
        /// a click ignored during an animation.
        /// </summary>
        private void OnItemClick(VELNOZOComboMainItem item)
        {
            // A click during a running expand or collapse is dropped entirely, including the
            // caller's click callback.
            if (mIsExpending || mIsCollapsing)
            {
                return;
            }
            // Recorded before branching because the expand callback and the insert read
            // _addSubItemCount later, after the reverse tween.
            _addSubItemCount = item.addExpandColumCount;
            _curMainId = item.MainId;
            _curMainIndex = item.Index;

            if (mSelectedItem != item)
            {
                var temp = mSelectedItem;
                mSelectedItem = item;

                // Both flags stay set across the chained collapse and expand; ExpandCallback
                // clears mIsCollapsing and EndExpending clears mIsExpending once the new insert is
                // open.
                if (temp != null)
                {
                    mIsExpending = true;
                    mIsCollapsing = true;
                    temp.isExpanded = false;
                    mSelectedItem.isExpanded = true;
                    if (_isHorizontal)
                    {
                        this.ReverseScrollViewHorizontal(ExpandCallbackHorizontal);
                    }
                    else
                    {
                        this.ReverseScrollViewVertical(ExpandCallbackVertical);
                    }
                }
                else
                {
                    mIsExpending = true;
                    mSelectedItem.isExpanded = true;
                    if (_isHorizontal)
                    {
                        this.ExpandCallbackHorizontal();
                    }
                    else
                    {
                        this.ExpandCallbackVertical();
                    }
                }
            }
            else
            {
                // Same item clicked again: its isExpanded state decides whether the insert
                // collapses or opens.
                mSelectedItem = item;
                if (mSelectedItem.isExpanded)
                {
                    mIsExpending = false;
                    mIsCollapsing = true;
                    mSelectedItem.isExpanded = false;
                    if (_isHorizontal)
                    {
                        this.ReverseScrollViewHorizontal(FinishedExpand);
                    }
                    else
                    {
                        this.ReverseScrollViewVertical(FinishedExpand);
                    }
                }
                else
                {
                    mIsExpending = true;
                    mIsCollapsing = false;
                    mSelectedItem.isExpanded = true;
                    if (_isHorizontal)
                    {
                        this.ExpandCallbackHorizontal();
                    }
                    else
                    {
                        this.ExpandCallbackVertical();
                    }
                }
            }

            if (_mainItemClickCB != null)
            {
                _mainItemClickCB(item);
            }
        }

        //横向展开
        #region 
        /// <summary>
        /// //横向布局先reverse
        /// </summary>
        public void ReverseScrollViewHorizontal(ReverseFinished cb = null, int reverseIndex = -1)
        {
            // cb is stored for OnReverseFinished in the non-last case and is called directly in
            // the last-item case.
            mReverseFinished = cb;

            // When the insert follows the last main item, no items need moving back, so only the
            // panel shrinks and the cleanup runs inline.
            if (this._insertStarIndex + 1 == gridList.Count)
            {
                mExpendTweener = insertRtf.DOScaleX(0.0f, _duration).SetEase(TweenEaseFunc);
                mExpendTweener.OnComplete(() =>
                {
                    mExpendTweener = null;
                    insertPanel.SetActive(false);

                    for (int i = 0; i < mSubItemList.Count; i++)
                    {
                        var subItem = mSubItemList[i];
                        subItem.OnRecycle();
                        mSubItemPool.Enqueue(subItem.gameObject);
                        subItem.gameObject.SetActive(false);
                    }
                    mSubItemList.Clear();
                    this._addCount = 0;
                    this.ReverseContenSize();
                    if (cb != null)
                    {
                        cb();
                    }
                });
            }
            else
            {
                // Each following item slides left by _insertWildth, undoing the insert shift; only
                // the first iteration starts the panel tween, whose completion recycles the sub
                // items through OnReverseFinished.
                for (int i = _insertStarIndex + 1; i < gridList.Count; i++)
                {
                    float posX = gridList[_insertStarIndex].GetComponent<RectTransform>().position.x;
                    // Uses 0.2 s when the insert's main item sits left of world x 0, otherwise 0.3
                    // s.
                    _duration = posX < 0 ? 0.2f : 0.3f;
                    GameObject grid = gridList[i];
                    VELNOZOComboMainItem griditem = grid.GetComponent<VELNOZOComboMainItem>();
                    RectTransform gridRtf = griditem.ThisRectTransform;
                    griditem.AnchorPosXTween(gridRtf.anchoredPosition.x - _insertWildth, _duration);
                    if (i == (_insertStarIndex + 1))
                    {
                        mExpendTweener = insertRtf.DOScaleX(0.0f, _duration).SetEase(TweenEaseFunc);
                        mExpendTweener.OnComplete(this.OnReverseFinished);
                    }
                }
            }
        }

        /// <summary>
        /// Example: standard at x 100, item at 340, content at 500 gives an offset of 240, so the
        /// content tweens to 260. The content size is enlarged first so the shifted items have
        /// room, then OnExpendTweenCompleteHorizontal inserts the sub items.
        /// </summary>
        private void ExpandCallbackHorizontal()
        {
            // Ends the collapse phase when switching from another item.
            mIsCollapsing = false;

            VELNOZOComboMainItem selectedGridItem = this.mSelectedItem;

            //选中的格子的中点的位置
            this._startPosX = this.standardGridRtf.position.x;
            float selectedGridMiddleRtfPositionX = selectedGridItem.gameObject.GetComponent<RectTransform>().position.x;
            float offetValue = selectedGridMiddleRtfPositionX - this._startPosX;

            //按照插入格子的数量计算cachRrect.sizeDelta
            this.CalculateContenOffsetHorizontal(selectedGridItem.Index, _addSubItemCount);

            //移动方向
            float destXValue = this.cachRrect.position.x - offetValue;

            mExpendTweener = cachRrect.DOMoveX(destXValue, _duration).SetEase(ExpendTweenEaseFunc).OnComplete(OnExpendTweenCompleteHorizontal);
        }

        /// <summary>
        /// Insertion waits for the scroll tween so the panel opens at the item's final position;
        /// EndExpending is passed as the finish callback to clear mIsExpending.
        /// </summary>
        private void OnExpendTweenCompleteHorizontal()
        {
            this.mExpendTweener = null;
            this.InsertColumItemHorizontal(this.mSelectedItem.Index, _addSubItemCount, this.EndExpending, OnSubItemClick);
        }

        /// <summary>
        /// 横向展开
        /// </summary>
        public void InsertColumItemHorizontal(int index, int addSubItemCount, InsertFinished cb = null, OnComboSubItemClickDelegate subItemClickCB = null)
        {
            // Relies on CalculateContenOffsetHorizontal having set _insertWildth; the panel starts
            // right of the item at x scale 0, and the remembered index drives a later reverse.
            mInsertFinished = cb;
            _insertStarIndex = index;
            _addCount = addSubItemCount;
            RectTransform itemRtf = gridList[index].GetComponent<RectTransform>();

            insertRtf.sizeDelta = new Vector2(_insertWildth, insertRtf.sizeDelta.y);

            Vector2 vector2 = insertRtf.anchoredPosition;
            vector2.x = itemRtf.anchoredPosition.x + mainItemWildth;
            vector2.y = itemRtf.anchoredPosition.y;

            insertRtf.anchoredPosition = vector2;
            insertRtf.localScale = new Vector3(0, 1, 1);

            // Takes sub items from the pool first, registers each one, then lets OnCreate parent
            // it under insertPanel.
            for (int index1 = 0; index1 < addSubItemCount; ++index1)
            {
                GameObject item = null;
                if (mSubItemPool.Count == 0)
                {
                    item = Instantiate(subPrefab);
                }
                else
                {
                    item = mSubItemPool.Dequeue();
                    item.SetActive(true);
                }
                var crtItem = item.GetComponent<VELNOZOComboSubItem>();
                crtItem.SetIndex(index: index1);
                crtItem.SetMainIndex(index: index);
                if (_onSubItemCreatedCB != null)
                {
                    _onSubItemCreatedCB(crtItem);
                }
                this.mSubItemList.Add(crtItem);

                // Sub item x is subItemWildth*i + 25*(i+1) - 20*i; with width 100 the items sit at
                // 25, 130 and 235.
                int subCol = (index1 + 1) * _startOffetX + _spaceOffsetX * index1;
                crtItem.OnCreate(insertPanel.transform, new Vector3((float)(this.subItemWildth * index1 + subCol), 0), index: index1);
                crtItem.SetPointerClickEevent(subItemClickCB);
            }

            //如果操作的是最后一个Item
            if ((index + 1) == gridList.Count)
            {
                insertPanel.SetActive(true);
                this.mExpendTweener = insertRtf.DOScaleX(1.0f, _duration);
                mExpendTweener.OnComplete(OnInsertFinished);
            }

            //移动其他相关格子方向位置
            for (int i = (index + 1); i < gridList.Count; i++)
            {
                GameObject grid = gridList[i];
                VELNOZOComboMainItem griditem = grid.GetComponent<VELNOZOComboMainItem>();
                RectTransform gridRtf = griditem.ThisRectTransform;
                griditem.AnchorPosXTween(gridRtf.anchoredPosition.x + _insertWildth, _duration);
                if (i == (index + 1))
                {
                    insertPanel.SetActive(true);
                    mExpendTweener = insertRtf.DOScaleX(1.0f, _duration).SetEase(TweenEaseFunc);
                    mExpendTweener.OnComplete(OnInsertFinished);
                }
            }
        }

        /// <summary>
        /// 横向计算插入格子的大小
        /// </summary>
        public void CalculateContenOffsetHorizontal(int index, int count)
        {
            // Example: 3 sub items of width 100 give an offset of 75 - 40 + 35 = 70, so the insert
            // is 370 wide.
            int offsetX = count * _startOffetX + _spaceOffsetX * (count - 1) + _endOffetX;
            this._insertWildth = count * subItemWildth + offsetX;

            //如果点击的是后几个
            if (index >= gridList.Count - 5)
            {
                int fix = this.ScollRectWildth - (_insertWildth + (gridList.Count - 1 - index) * this.mainItemWildth);
                if (fix > 0 && fix > this.mainItemWildth)
                {
                    this._insertWildth += fix;
                }
            }

            // Replaces any earlier added content width rather than adding to it.
            AddContenSize(_insertWildth, 0);
        }
        #endregion

        //纵向展开
        #region 
        /// <summary>
        /// //纵向布局先reverse
        /// </summary>
        public void ReverseScrollViewVertical(ReverseFinished cb = null, int reverseIndex = -1)
        {
            // Mirror of the horizontal collapse on the y axis, using DOScaleY.
            mReverseFinished = cb;

            // The last-item case returns early after scheduling the inline cleanup, so the loop
            // below is skipped.
            if (this._insertStarIndex + 1 == gridList.Count)
            {
                mExpendTweener = insertRtf.DOScaleY(0.0f, _duration).SetEase(TweenEaseFunc);
                mExpendTweener.OnComplete(() =>
                {
                    mExpendTweener = null;
                    insertPanel.SetActive(false);

                    for (int i = 0; i < mSubItemList.Count; i++)
                    {
                        var subItem = mSubItemList[i];
                        subItem.OnRecycle();
                        mSubItemPool.Enqueue(subItem.gameObject);
                        subItem.gameObject.SetActive(false);
                    }
                    mSubItemList.Clear();
                    this.ReverseContenSize();
                    if (cb != null)
                    {
                        cb();
                    }
                });
                return;
            }

            for (int i = _insertStarIndex + 1; i < gridList.Count; i++)
            {
                float posY = gridList[_insertStarIndex].GetComponent<RectTransform>().position.y;
                _duration = posY < 0 ? 0.2f : 0.3f;

                GameObject grid = gridList[i];
                VELNOZOComboMainItem griditem = grid.GetComponent<VELNOZOComboMainItem>();
                RectTransform gridRtf = griditem.ThisRectTransform;
                // Items were moved down by subtracting _insertHight, so adding it back restores
                // them.
                float offset = gridRtf.anchoredPosition.y + _insertHight;
                griditem.AnchorPosYTween(offset, _duration);

                if (i == (_insertStarIndex + 1))
                {
                    mExpendTweener = insertRtf.DOScaleY(0.0f, _duration).SetEase(TweenEaseFunc);
                    mExpendTweener.OnComplete(this.OnReverseFinished);
                }
            }
        }

        /// <summary>
        /// Same as the horizontal expand but on y: the content moves by the difference between the
        /// selected item's world y and standardGridRtf's, after the content height has been
        /// enlarged.
        /// </summary>
        private void ExpandCallbackVertical()
        {
            mIsCollapsing = false;
            VELNOZOComboMainItem selectedGridItem = this.mSelectedItem;
            //选中的格子的中点的位置
            this._startPosY = this.standardGridRtf.position.y;
            float selectedGridMiddleRtfPositionY = selectedGridItem.gameObject.GetComponent<RectTransform>().position.y;
            float offetValue = selectedGridMiddleRtfPositionY - this._startPosY;
            //按照插入格子的数量计算cachRrect.sizeDelta
            this.CalculateContenOffsetVertical(selectedGridItem.Index, _addSubItemCount);
            //移动方向
            float destYValue = this.cachRrect.position.y - offetValue;

            mExpendTweener = cachRrect.DOMoveY(destYValue, _duration).SetEase(ExpendTweenEaseFunc).OnComplete(OnExpendTweenCompleteVertical);
        }

        /// <summary>
        /// Starts the vertical insert once the content move ends, with EndExpending as the finish
        /// callback.
        /// </summary>
        private void OnExpendTweenCompleteVertical()
        {
            this.mExpendTweener = null;
            this.InsertColumItemVertical(this.mSelectedItem.Index, _addSubItemCount, this.EndExpending, OnSubItemClick);
        }

        /// <summary>
        /// 纵向向展开
        /// </summary>
        public void InsertColumItemVertical(int index, int addSubItemCount, InsertFinished cb = null, OnComboSubItemClickDelegate subItemClickCB = null)
        {
            // Places the panel one main item height below the selected item at y scale 0, with the
            // height set by CalculateContenOffsetVertical.
            mInsertFinished = cb;
            _insertStarIndex = index;
            _addCount = addSubItemCount;
            RectTransform itemRtf = gridList[index].GetComponent<RectTransform>();

            insertRtf.sizeDelta = new Vector2(insertRtf.sizeDelta.x, (float)_insertHight);

            Vector2 vector2 = insertRtf.anchoredPosition;
            vector2.x = itemRtf.anchoredPosition.x;
            vector2.y = itemRtf.anchoredPosition.y - mainItemHight;

            insertRtf.anchoredPosition = vector2;
            insertRtf.localScale = new Vector3(1, 0, 1);

            for (int index1 = 0; index1 < addSubItemCount; ++index1)
            {
                GameObject item = null;
                if (mSubItemPool.Count == 0)
                {
                    item = Instantiate(subPrefab);
                }
                else
                {
                    item = mSubItemPool.Dequeue();
                    item.SetActive(true);
                }
                var crtItem = item.GetComponent<VELNOZOComboSubItem>();
                crtItem.SetIndex(index: index1);
                crtItem.SetMainIndex(index: index);
                if (_onSubItemCreatedCB != null)
                {
                    _onSubItemCreatedCB(crtItem);
                }
                this.mSubItemList.Add(crtItem);
                // Sub items stack downward at y = -(subItemHight*i + 25 + 5*i); with height 60
                // they sit at -25, -90 and -155.
                int subCol = (index1 + 1) * _startOffetY + _spaceOffsetY * index1;
                crtItem.OnCreate(insertPanel.transform, new Vector3(0, (float)-(this.subItemHight * index1 + subCol)), index: index1);
                crtItem.SetPointerClickEevent(subItemClickCB);
            }

            //如果操作的是最后一个Item
            if ((index + 1) == gridList.Count)
            {
                insertPanel.SetActive(true);
                this.mExpendTweener = insertRtf.DOScaleY(1.0f, _duration);
                mExpendTweener.OnComplete(OnInsertFinished);
            }

            //移动其他相关格子方向位置
            for (int i = (index + 1); i < gridList.Count; i++)
            {
                GameObject grid = gridList[i];
                VELNOZOComboMainItem griditem = grid.GetComponent<VELNOZOComboMainItem>();
                RectTransform gridRtf = griditem.ThisRectTransform;
                griditem.AnchorPosYTween(gridRtf.anchoredPosition.y - _insertHight, _duration);
                if (i == (index + 1))
                {
                    insertPanel.SetActive(true);
                    mExpendTweener = insertRtf.DOScaleY(1.0f, _duration).SetEase(TweenEaseFunc);
                    mExpendTweener.OnComplete(OnInsertFinished);
                }
            }
        }

        /// <summary>
        /// Changes the sub item count of an already open vertical insert in place. Missing items
        /// come from the pool or subPrefab, and surplus ones are recycled from the end. It then
        /// recomputes the height, resizes the panel, calls cb once per remaining sub item with the
        /// main item, and moves the items after _insertStarIndex by the height change. The sub item
        /// created callback isn't invoked here.
        /// </summary>
        public void RebindSubItemCountVertical(int mainIndex, int subItemCount, ReBindItemFinished cb = null, OnComboSubItemClickDelegate subItemClickCB = null)
        {
            _addCount  = _addSubItemCount = subItemCount;
            // Positive means items to add, negative means items to remove, and zero only refreshes
            // the layout.
            int Retval = subItemCount - mSubItemList.Count;
            if (Retval > 0)//增加
            {
                for (int i = this.mSubItemList.Count; i < subItemCount; ++i)
                {
                    GameObject item = null;
                    if (mSubItemPool.Count == 0)
                    {
                        item = Instantiate(subPrefab);
                    }
                    else
                    {
                        item = mSubItemPool.Dequeue();
                        item.SetActive(true);
                    }
                    var crtItem = item.GetComponent<VELNOZOComboSubItem>();
                    crtItem.SetIndex(index: i);
                    crtItem.SetMainIndex(index: mainIndex);
                    this.mSubItemList.Add(crtItem);
                    int subCol = (i + 1) * _startOffetY + _spaceOffsetY * i;
                    crtItem.OnCreate(insertPanel.transform, new Vector3(0, (float)-(this.subItemHight * i + subCol)), index: i);
                    crtItem.SetPointerClickEevent(subItemClickCB);
                }
            }
            if (Retval < 0)//减去
            {
                // Removes from the end so lower indices stay valid.
                for (int j = this.mSubItemList.Count - 1; j >= subItemCount; --j)
                {
                    var subItem = mSubItemList[j];
                    subItem.OnRecycle();
                    mSubItemPool.Enqueue(subItem.gameObject);
                    mSubItemList.RemoveAt(j);
                }
            }

            // Saves the previous height in _old_insertHight before computing the new one, which
            // the move below needs.
            CalculateContenOffsetVertical(mainIndex, _addSubItemCount);
            insertRtf.sizeDelta = new Vector2(insertRtf.sizeDelta.x, (float)_insertHight);

            for (int i = 0; i < mSubItemList.Count; i++)
            {
                VELNOZOComboMainItem gummitem = gridList[mainIndex].GetComponent<VELNOZOComboMainItem>();
                VELNOZOComboSubItem guiSubItemTemp = mSubItemList[i];
                if (cb != null)
                {
                    cb(gummitem, guiSubItemTemp);
                }
            }

            // Example: the height grows from 370 to 500, so each following item moves 130 down,
            // and a shrink moves them up; the start is _insertStarIndex, not mainIndex.
            for (int i = (_insertStarIndex + 1); i < gridList.Count; i++)
            {
                GameObject grid = gridList[i];
                RectTransform gridRtf = grid.GetComponent<RectTransform>();
                float posY = gridRtf.anchoredPosition.y - (this._insertHight - this._old_insertHight);
                gridRtf.DOAnchorPosY(posY, _duration);
            }
        }

        /// <summary>
        /// 纵向计算插入格子的大小
        /// </summary>
        public void CalculateContenOffsetVertical(int index,int count)
        {
            // Same formula as the horizontal case, on y; the previous height is saved first for
            // RebindSubItemCountVertical.
            int offsetY = count * _startOffetY + _spaceOffsetY * (count - 1) + _endOffetY;
            this._old_insertHight = this._insertHight;
            this._insertHight = count * subItemHight + offsetY;

            //如果点击的是后几个
            if (index >= gridList.Count - 5)
            {
                int fix = this.ScollRectHight - (this._insertHight + (gridList.Count - 1 - index) * this.mainItemHight);
                if (fix > 0 && fix > this.mainItemHight)
                {
                    this._insertHight += fix;
                }
            }
            AddContenSize(0, _insertHight);
        }
        #endregion

        /// <summary>
        /// Forwards sub item clicks to the caller's callback when one was given.
        /// </summary>
        private void OnSubItemClick(VELNOZOComboSubItem item)
        {
            if (_subItemClickCB != null)
            {
                _subItemClickCB(item);
            }
        }

        /// <summary>
        /// Resets to the base size first, so only the latest addition applies; a second expand
        /// replaces the first one rather than adding to it.
        /// </summary>
        public void AddContenSize(float addWidth, float addHight)
        {
            this.ReverseContenSize();
            this._addContendWildth = addWidth;
            this._addContendHight = addHight;
            cachRrect.sizeDelta = new Vector2(contentWidth + this._addContendWildth, contentHight + this._addContendHight);
        }

        /// <summary>
        /// Restores the base content size and clears the added sizes and _addCount; runs on every
        /// collapse and at the start of each AddContenSize.
        /// </summary>
        public void ReverseContenSize()
        {
            cachRrect.sizeDelta = new Vector2((float)this.contentWidth, (float)this.contentHight);
            _addContendWildth = 0;
            _addContendHight = 0;
            _addCount = 0;
        }

        /// <summary>
        /// Kills only the tracked tween so its completion callback doesn't fire after destruction;
        /// the item position tweens aren't covered.
        /// </summary>
        public void OnDestroy()
        {
            if (mExpendTweener != null)
            {
                mExpendTweener.Kill();
            }
        }

        /// <summary>
        /// EndExpending finishes an open; FinishedExpand ends a plain collapse and zeroes the sub
        /// item count.
        /// </summary>
        private void EndExpending() { mIsExpending = false; mSelectedItem.isExpanded = true; }
        private void FinishedExpand() { mIsExpending = false; mIsCollapsing = false; _addSubItemCount = 0; }

        /// <summary>
        /// Shared completion for both insert directions; clears the tween handle before invoking
        /// the stored callback.
        /// </summary>
        private void OnInsertFinished()
        {
            this.mExpendTweener = null;
            if (this.mInsertFinished != null)
            {
                mInsertFinished();
            }
        }

        /// <summary>
        /// Completion of a non-last collapse: hides the panel, returns every sub item to the pool,
        /// zeroes both insert sizes and the content addition, then calls the stored reverse
        /// callback, which may start the next expand.
        /// </summary>
        private void OnReverseFinished()
        {
            this.mExpendTweener = null;
            this.insertPanel.SetActive(false);

            for (int i = 0; i < this.mSubItemList.Count; i++)
            {
                var subItem = this.mSubItemList[i];
                subItem.OnRecycle();
                mSubItemPool.Enqueue(subItem.gameObject);
            }
            this.mSubItemList.Clear();
            this._insertHight = 0;
            this._insertWildth = 0;
            this._addCount = 0;
            this.ReverseContenSize();
            if (this.mReverseFinished != null)
            {
                this.mReverseFinished();
            }
        }

        /// <summary>
        /// Insert and reverse completions take no arguments; the rebind callback receives the main
        /// item and each sub item.
        /// </summary>
        public delegate void InsertFinished();
        public delegate void ReverseFinished();
        public delegate void ReBindItemFinished(VELNOZOComboMainItem mainitem, VELNOZOComboSubItem subitem);
    }
}
