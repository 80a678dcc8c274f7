/*
 * Builds and maintains a grid of bag slots inside a scrolling content panel. It instantiates the
 * slot prefab once per cell, places each slot by row and column, and keeps the content height in
 * step with the row count. Callers build the layout with CreateGridsWithSize, CreateGridsWithNum
 * or CreateGrids, grow it with AddExpandRow or AddGridBySeries, and shrink it with
 * RemoveOtherGrids. The by-index methods take list positions counted from 0 and fill, lock and
 * clear single slots. Slot press, release and click events go to the public delegates together
 * with the slot's world position, series and index. Scrolling sets a flag that LateUpdate turns
 * into at most one ClipVertical pass per frame, which hides rows outside the viewport and records
 * the first and last visible rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LuaInterface;
using Lua;

namespace VELNOZO
{
    public class BagScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// Every creation path reads a BagGridItem from the instantiated prefab without a null
        /// check, so the prefab must carry one.
        /// </summary>
        public GameObject slotItem;//每个格子预制
        public GameObject content;
        /// <summary>
        /// SetContentSize rewrites only its sizeDelta.y, SetContentLocalPos sets its localPosition,
        /// and ClipVertical reads its anchoredPosition.
        /// </summary>
        [NoToLua]
        public RectTransform ContentRectTransform;
        [AdvancedInspector.GroupAttribute("初始化数据")]
        public int row = 6;//行
        [AdvancedInspector.GroupAttribute("初始化数据")]
        public int column = 5;//列
        /// <summary>
        /// Set in Start and not assigned anywhere else in this class; RemoveOtherGrids uses oldRow
        /// * column as the grid count it trims back toward.
        /// </summary>
        int oldRow = 6;
        /// <summary>
        /// When left at 0, CreateGrids derives it as row * column; a non-zero value is reused by
        /// later CreateGrids calls.
        /// </summary>
        int totalNum;//总数
        public int spacePosX = 10; //间隔
        public int spacePosY = 10;
        public int itemOffsetX = 3;//第一个格子的位置偏移值
        public int itemOffsetY = -3;
        public int itemWidth = 94;//格子的宽
        public int itemHeight = 94;//格子的高
        int contentHight; //可拖动区域的总高度

        /// <summary>
        /// Grids in creation order. The by-index methods and SetSelectedIndex take a 0-based
        /// position in this list, whereas BagGridItem.index numbers grids from 1.
        /// </summary>
        List<GameObject> gridList = new List<GameObject>();
        /// <summary>
        /// 1-based index of the most recently created grid, computed as row * column + column
        /// position + 1.
        /// </summary>
        int lastIndex = -1;//用来给格子创建顺序索引的
        /// <summary>
        /// A 0-based position in gridList; -1 means nothing has been selected yet.
        /// </summary>
        int curSelectedIndex = -1;//当前选中的格子索引
        public OnSlotEventDelegate OnSlotClickDownCallback;
        public OnSlotEventDelegate OnSlotClickUpCallback;
        public OnSlotEventDelegate OnSlotClickCallback;
        [HideInInspector]
        public bool isScrolling = false; //在拖拽ScrollView时，此值为true，背包Tips中通过此值限制不弹出tips
        public bool NeedUpdateClip = false;//是否需要裁剪ScrollView的内容
        public RectTransform ViewPort;
        //用来记录当前显示的最上和最下两行的行号
        [NoToLua]
        public int TopBound = -1;
        [NoToLua]
        public int BottomBound = -1;
        void Start()
        {
            oldRow = row;
        }
        void Awake()
        {
            // OnScroll only sets NeedUpdateClip. Without a ScrollRect on this object no listener
            // is added, and clipping then runs only when NeedUpdateClip is set from outside.
            ScrollRect rect = GetComponent<ScrollRect>();
            if (rect)
            {
                rect.onValueChanged.AddListener(OnScroll);
            }
        }
        /// <summary>
        /// 检查items的索引值
        /// </summary>
        public void CheckItems()
        {
            // Logs each list position next to the index stored on its BagGridItem, so the two
            // numbering schemes can be compared.
            for (int i = 0; i < gridList.Count; i++)
            {
                GameObject item = gridList[i];
                BagGridItem bagItem = item.GetComponent<BagGridItem>();
                Debug.Log("item.index:" + i + "," + bagItem.index);
            }
        }
        #region 布局类函数
        /// <summary>
        /// 创建布局, 指定显示的数量
        /// </summary>
        public void CreateGridsWithSize(int _row, int _col)
        {
            row = _row;
            column = _col;
            // Setting totalNum here makes CreateGrids fill every cell, e.g. 6 x 5 gives 30 grids.
            totalNum = row * column;
            CreateGrids();
        }
        /// <summary>
        /// 按照指定的列数创建布局,指定的数量是背包里实际拥有的数量
        /// </summary>
        public void CreateGridsWithNum(int _column, int num)
        {
            column = _column;
            // Integer division rounds up to whole rows: num 23 with 5 columns gives 22 / 5 + 1 = 5
            // rows. num 0 gives 1 row, and CreateGrids then replaces totalNum 0 with 1 * column.
            row = (num - 1) / _column + 1;
            totalNum = num;
            CreateGrids();
        }
        /// <summary>
        /// 创建所有格子
        /// </summary>
        public void CreateGrids()
        {
            // Zero means fill every cell. A non-zero value left by an earlier call is kept, so a
            // later bare CreateGrids call stops at that count.
            if (totalNum == 0)
            {
                totalNum = row * column;
            }
            // The content is scrolled back to the top and sized from row before any grids are
            // added.
            SetContentLocalPos(0, 0);
            SetContentSize();
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    // 1-based index: row 1, column 2 with 5 columns gives 1 * 5 + 3 = 8. When it
                    // passes totalNum the inner loop breaks, and every later row breaks at its
                    // first cell, so only the last filled row can be partial.
                    lastIndex = i * column + (j + 1);
                    if (lastIndex > totalNum)
                        break;
                    GameObject tempGrid = GameObject.Instantiate(slotItem);
                    BagGridItem gridItem = tempGrid.GetComponent<BagGridItem>();
                    gridItem.index = lastIndex;
                    gridItem.SetIdex(lastIndex);
                    gridItem.scrollView = this;
                    // With the default sizes, row 1, column 2 sits at x = 104 * 2 + 3 = 211 and y
                    // = -104 * 1 - 3 = -107; rows run downward, so y is negative.
                    Vector3 pos = new Vector3((itemWidth + spacePosX) * j + itemOffsetX, -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    tempGrid.transform.localPosition = pos;
                    // Passing worldPositionStays false keeps the local position just assigned as
                    // the position under content.
                    tempGrid.transform.SetParent(content.transform, false);
                    gridList.Add(tempGrid);

                    gridItem.SetClickDownEvent(OnSlotClickDown);
                    gridItem.SetClickUpEvent(OnSlotClickUp);
                    gridItem.SetClickEvent(OnSlotClick);
                }
            }
        }

        /// <summary>
        /// 添加扩展行
        /// </summary>
        public void AddExpandRow(int rowCount)
        {
            // New rows start at the current row, so the indexes carry on: 6 rows of 5 plus 2 rows
            // creates indexes 31 to 40. Every new row is full, whatever totalNum holds.
            int endRow = row + rowCount;
            for (int i = row; i < endRow; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    GameObject tempGrid = GameObject.Instantiate(slotItem);
                    BagGridItem gridItem = tempGrid.GetComponent<BagGridItem>();
                    lastIndex = i * column + (j + 1);
                    gridItem.index = lastIndex;
                    gridItem.SetIdex(lastIndex);
                    gridItem.scrollView = this;
                    Vector3 pos = new Vector3((itemWidth + spacePosX) * j + itemOffsetX, -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    tempGrid.transform.localPosition = pos;
                    tempGrid.transform.SetParent(content.transform, false);
                    gridList.Add(tempGrid);
                    gridItem.SetClickDownEvent(OnSlotClickDown);
                    gridItem.SetClickUpEvent(OnSlotClickUp);
                    gridItem.SetClickEvent(OnSlotClick);
                }
            }
            // row is updated only after the loop, because the loop bounds use its old value;
            // SetContentSize then grows the content to the new height.
            row = endRow;
            SetContentSize();
        }

        /// <summary>
        /// Forwards only when a delegate is set, adding the slot's world position from
        /// GetWorldPosCC plus its series and index; the release and click forwarders below work the
        /// same way.
        /// </summary>
        void OnSlotClickDown(int clickCount, int itemId, VELNOZOSlotItemBase item)
        {
            if (OnSlotClickDownCallback != null)
            {
                var pos = item.GetWorldPosCC();
                OnSlotClickDownCallback(pos.x, pos.y, clickCount, itemId, item.series, item.index, item);
            }
        }
        void OnSlotClickUp(int clickCount, int itemId, VELNOZOSlotItemBase item)
        {
            if (OnSlotClickUpCallback != null)
            {
                var pos = item.GetWorldPosCC();
                OnSlotClickUpCallback(pos.x, pos.y, clickCount, itemId, item.series, item.index, item);
            }
        }
        void OnSlotClick(int clickCount, int itemId, VELNOZOSlotItemBase item)
        {
            if (OnSlotClickCallback != null)
            {
                var pos = item.GetWorldPosCC();
                OnSlotClickCallback(pos.x, pos.y, clickCount, itemId, item.series, item.index, item);
            }
        }
        #endregion

        #region 格子相关的方法
        public List<GameObject> GetAllGrid()
        {
            return gridList;
        }
        /// <summary>
        /// Returns the first grid in list order whose itemId is -1 and that is not locked, or null
        /// when every grid is occupied or locked.
        /// </summary>
        public GameObject GetFirstEmptyGrid()
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                BagGridItem gridItem = gridList[i].GetComponent<BagGridItem>();
                if (gridItem.itemId == -1 && !gridItem.isLock)
                {
                    return gridList[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 解锁指定数量的格子
        /// </summary>
        public void SetUnLockGrid(int unlockEndIndex)
        {
            // Unlocks the first unlockEndIndex grids and leaves the rest as they are. A count
            // above gridList.Count unlocks all of them, and 0 or less unlocks none.
            for (int i = 0; i < gridList.Count; i++)
            {
                if (i <= unlockEndIndex - 1)
                {
                    BagGridItem itemScript = gridList[i].GetComponent<BagGridItem>();
                    itemScript.SetIsLock(false);
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 解锁指定索引范围的格子
        /// </summary>
        public void SetUnLockGrid(int startIndex, int endIndex)
        {
            // Both bounds are 1-based and inclusive: 3 to 5 unlocks list positions 2, 3 and 4.
            // Values outside the list make the indexer throw ArgumentOutOfRangeException.
            for (int i = startIndex - 1; i < endIndex; i++)
            {
                BagGridItem itemScript = gridList[i].GetComponent<BagGridItem>();
                itemScript.SetIsLock(false);
            }
        }
        /// <summary>
        /// 设置所有的背包格子是锁定状态还是非锁定状态
        /// </summary>
        /// <param name="isLock">是否锁定</param>
        public void SetLockAll(bool isLock)
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                BagGridItem itemScript = gridList[i].GetComponent<BagGridItem>();
                itemScript.SetIsLock(isLock);
            }
        }
        /// <summary>
        /// 移除当前所有的格子
        /// </summary>
        void ReMoveAllGrids()
        {
            // Each grid is detached before Destroy, because Destroy only takes effect at the end
            // of the frame; detaching removes it from content at once.
            foreach (var grid in gridList)
            {
                grid.transform.parent = null;
                GameObject.Destroy(grid);
            }
            gridList.Clear();
        }

        /// <summary>
        /// 按照给定索引获取指定索引的格子的GameObject对象
        /// </summary>
        public GameObject GetGridByIndex(int index)
        {
            // Only the upper bound is checked, so index must be a non-negative 0-based list
            // position.
            if (index >= gridList.Count)
            {
                return null;
            }
            return gridList[index];
        }

        /// <summary>
        /// 设置某个索引的格子中物品的数量
        /// </summary>
        public void SetItemCount(long series, int count)
        {
            GameObject item = GetGridBySeries(series);
            if (item != null)
            {
                item.GetComponent<BagGridItem>().SetItemCount(count);
            }
        }

        /// <summary>
        /// 按照给定的流水号获取指定流水号的格子的GameObject对象
        /// </summary>
        public GameObject GetGridBySeries(long series)
        {
            GameObject item = null;
            // The scan stops at the first grid with a matching series, so with duplicates only the
            // earliest is found; it returns null when none match.
            foreach (var grid in gridList)
            {
                BagGridItem bagItem = grid.GetComponent<BagGridItem>();
                if (bagItem.series == series)
                {
                    item = grid;
                    break;
                }
            }
            return item;
        }
        /// <summary>
        /// 设置当前选中的Icon
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            // index is a 0-based list position. The previous highlight is turned off only when it
            // belongs to a different grid, so selecting the same grid twice keeps it highlighted.
            int preIndex = curSelectedIndex;
            if (preIndex != -1 && preIndex != index)
            {
                BagGridItem oldBagItem = gridList[preIndex].GetComponent<BagGridItem>();
                oldBagItem.SetActiveSelectedIcon(false);
            }
            curSelectedIndex = index;
            BagGridItem thisBagItem = gridList[index].GetComponent<BagGridItem>();
            thisBagItem.SetActiveSelectedIcon(true);
        }

        /// <summary>
        /// 按照给定的物品流水号清除指定流水号的格子中的物品
        /// </summary>
        public void ClearGridBySeries(long series)
        {
            // Only the first grid with this series is cleared, and that grid stays in the list.
            foreach (var grid in gridList)
            {
                BagGridItem bagItem = grid.GetComponent<BagGridItem>();
                if (bagItem.series == series)
                {
                    ClearGridItem(bagItem);
                    break;
                }
            }
        }
        /// <summary>
        /// 清空全部格子里的物品
        /// </summary>
        public void ClearAllGrids()
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                GameObject grid = gridList[i];
                BagGridItem gridItem = grid.GetComponent<BagGridItem>();
                ClearGridItem(gridItem);
            }
            SetContentLocalPos(0, 0);
        }

        /// <summary>
        /// 按照给定的流水号添加格子
        /// </summary>
        public GameObject AddGridBySeries(long series)
        {
            GameObject tempGrid = null;

            // A grid whose series is -1 counts as free. It is returned as soon as it is found,
            // without writing the new series into it and without creating anything.
            for (int i = 0; i < gridList.Count; i++)
            {
                GameObject item = gridList[i];
                BagGridItem gridItem = item.GetComponent<BagGridItem>();
                if (gridItem.series == -1)
                {
                    tempGrid = item;
                    return tempGrid;
                }
            }
            // Otherwise the last row is completed, which relies on row matching the rows that
            // gridList fills. With 23 grids and 5 columns firstCol is 3 and row stays 5; with 25
            // grids firstCol is 0 and row becomes 6 for a fresh row.
            int firstCol = gridList.Count % column;
            if (firstCol == 0) //如果刚才最后一个格子已经是在该行的最后一个，那么要换行
            {
                row++;
            }
            for (int i = row - 1; i < row; i++)
            {
                for (int j = firstCol; j < column; j++)
                {
                    GameObject newGrid = GameObject.Instantiate(slotItem);
                    BagGridItem gridItem = newGrid.GetComponent<BagGridItem>();
                    // Equal to i * column + j + 1: i 4, j 3 and 5 columns give 25 - 1 = 24, the
                    // index that follows 23 existing grids.
                    lastIndex = (i + 1) * column - (column - (j + 1));
                    gridItem.index = lastIndex;
                    gridItem.SetIdex(lastIndex);
                    // Only the first new grid gets the series and is returned; the rest of the row
                    // is created empty. SetContentSize runs here so the height covers a row added
                    // by row++.
                    if (j == firstCol)
                    {
                        tempGrid = newGrid;
                        gridItem.series = series;
                        SetContentSize();
                    }
                    gridItem.scrollView = this;
                    newGrid.transform.localPosition = new Vector3((itemWidth + spacePosX) * j + itemOffsetX, -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    newGrid.transform.SetParent(content.transform, false);
                    gridList.Add(newGrid);
                    EnableClickEvents(gridItem);
                }
            }
            return tempGrid;            
        }
        
        /// <summary>
        /// 将其他不显示的格子移除
        /// </summary>
        public void RemoveOtherGrids(int dataCount)
        {
            // Grid count of the starting layout, e.g. 6 rows of 5 gives 30.
            int oldGridsCount = oldRow * column;
            int gridCount = gridList.Count;
            int _dataCount = dataCount;
            // The grids have grown past the starting layout, but the data fits inside it again, so
            // the layout is trimmed back to oldRow rows. With 9 rows of 5 grids and dataCount 20,
            // 15 grids are removed from the end.
            if (gridCount > oldGridsCount && _dataCount <= oldGridsCount)//最开始有数量，后来数量减少
            {
                int minGridCount = 0;
                // The count comes from row rather than gridList.Count, so gridList is expected to
                // hold exactly row * column grids here.
                minGridCount = (row - oldRow) * column;
                row = oldRow;
                for (int i = 0; i < minGridCount; i++)
                {
                    // Grids are always taken from the end, so the remaining list positions and
                    // indexes stay in order.
                    GameObject item = gridList[gridList.Count - 1];
                    item.transform.SetParent(null);
                    gridList.Remove(item);
                    GameObject.Destroy(item);
                }
            }
            else if (gridCount > oldGridsCount && _dataCount > oldGridsCount && gridCount > _dataCount)//最开始有数量，后来数量减少但大于一行容纳的格子数量
            {
                // The data still exceeds the starting layout, so only the rows it needs are kept.
                // dataCount 32 with 5 columns gives CeilToInt(6.4) = 7 rows, and going from 9 rows
                // removes 10 grids.
                int _row = Mathf.CeilToInt((float)_dataCount * 1.0f / (float)column);
                int minGridCount = 0;
                minGridCount = (row - _row) * column;
                row = _row;
                // row has already been set to _row, but this early return skips the content reset
                // and resize below.
                if (minGridCount <= 0)//如果数量减少后数量还是大于适应scrollviewPort的格子数就不再删减
                {
                    return;
                }
                for (int i = 0; i < minGridCount; i++)
                {
                    GameObject item = gridList[gridList.Count - 1];
                    item.transform.SetParent(null);
                    gridList.Remove(item);
                    GameObject.Destroy(item);
                }
                
            }
            
            // Also reached when neither case applies, so every call that does not return early
            // scrolls to the top and resizes the content.
            SetContentLocalPos(0, 0);
            SetContentSize();
        }

        /// <summary>
        /// 通过行列数设置可拖动区域的总高度
        /// </summary>
        void SetContentSize()
        {
            // Height = row * (itemHeight + spacePosY) - itemOffsetY; with 6 rows and the default
            // sizes that is 6 * 104 + 3 = 627. The width is kept as it was.
            contentHight = row * (itemHeight + spacePosY) - itemOffsetY;
            ContentRectTransform.sizeDelta = new Vector2(ContentRectTransform.sizeDelta.x,contentHight);
        }
        /// <summary>
        /// 设置content的本地坐标位置
        /// </summary>
        void SetContentLocalPos(int x, int y)
        {
            ContentRectTransform.localPosition = new Vector3(x, y, 0);
        }
        void ClearGridItem(BagGridItem gridItem)
        {
            gridItem.ClearItem();
        }
        void EnableClickEvents(BagGridItem gridItem)
        {
            gridItem.SetClickDownEvent(OnSlotClickDown);
            gridItem.SetClickUpEvent(OnSlotClickUp);
            gridItem.SetClickEvent(OnSlotClick);
        }

        #endregion

        #region 拖拽相关

        /// <summary>
        /// isScrolling stays true from the start of a drag, through every drag step, until the drag
        /// ends.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            isScrolling = true;
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            isScrolling = false;
        }
        public void OnDrag(PointerEventData eventData)
        {
            isScrolling = true;
        }
        #endregion

        #region 裁剪功能
        /// <summary>
        /// The flag is cleared before clipping, so however many scroll events arrive in a frame,
        /// only one pass runs.
        /// </summary>
        void LateUpdate()
        {
            if (NeedUpdateClip)
            {
                NeedUpdateClip = false;
                ClipVertical();
            }
        }
        void ClipVertical()
        {
            Vector2 pos = ContentRectTransform.anchoredPosition;
            float height = ContentRectTransform.sizeDelta.y;//可拖动内容的高度
            float VPheight = ViewPort.rect.height;//当前viewport的高度
            float startY = pos.y;//上边界值

            // Both bounds are rebuilt from scratch on each pass and stay -1 when no row is
            // visible.
            TopBound = -1;
            BottomBound = -1;
            for (int i = 0; i < row; i++)
            {
                // The first grid of each row decides visibility for the whole row; rows with no
                // grid in gridList are skipped.
                int theIndex = i * column;
                if (theIndex >= gridList.Count)
                {
                    continue;
                }
                GameObject grid = gridList[theIndex];
                RectTransform gridRect = grid.GetComponent<RectTransform>();
                Vector2 gridPos = gridRect.anchoredPosition;

                // gridPos.y is treated as the row's top edge. The row is hidden when its lower
                // edge, -(gridPos.y - height), lies above startY, or when its top edge offset by
                // pos.y lies beyond the viewport height. Example: a row at y -211 with height 94
                // ends at depth 305, so it hides once pos.y exceeds 305.
                if (-(gridPos.y - gridRect.sizeDelta.y) < startY || -(pos.y + gridPos.y) > VPheight)
                {
                    grid.SetActive(false);
                    for (int j = 1; j < column; j++)
                    {
                        if (theIndex + j >= gridList.Count)
                        {
                            continue;
                        }
                        GameObject notUseGrid = gridList[theIndex + j];
                        notUseGrid.SetActive(false);
                    }
                }
                else
                {
                    // TopBound takes the first visible row only while it is still -1, while
                    // BottomBound moves to each later visible row, so they end as the first and
                    // last visible rows.
                    if (i > TopBound && TopBound < 0)
                    {
                        TopBound = i;
                    }
                    if (i > BottomBound)
                    {
                        BottomBound = i;
                    }
                    grid.SetActive(true);
                    for (int j = 1; j < column; j++)
                    {
                        if (theIndex + j >= gridList.Count)
                        {
                            continue;
                        }
                        GameObject grid2 = gridList[theIndex + j];
                        grid2.SetActive(true);
                    }
                }
            }
        }
        #endregion
        #region 供lua使用的接口
        /// <summary>
        /// 当拖动scrollview的时候调用
        /// </summary>
        [NoToLua]
        public void OnScroll(Vector2 position)
        {
            NeedUpdateClip = true;
        }
        /// <summary>
        /// This and the following by-index methods take a 0-based gridList position and do not
        /// check its range.
        /// </summary>
        public void SetItemCountByIndex(int index, string count)
        {
            gridList[index].GetComponent<BagGridItem>().SetItemCount(count);
        }
        public void SetItemIconByIndex(int index, string icon)
        {
            gridList[index].GetComponent<BagGridItem>().SetIcon(icon);
        }
        [NoToLua]
        public void ClearItemByIndex(int index)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.ClearItem();
        }
        [NoToLua]
        public void ClearItemAndSetLockByIndex(int index, bool locked)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.ClearItem();
            gridItem.SetIsLock(locked);
        }
        [NoToLua]
        public void ClearItemAndSetLockTextByIndex(int index, string locktext)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.ClearItem();
            gridItem.SetLockText(locktext);
            gridItem.SetIsLock(true);
        }
        public void SetItemLockByIndex(int index, bool islock)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.SetIsLock(islock);
        }
        public void SetIconQualityByIndex(int index, int quality)
        {
            gridList[index].GetComponent<BagGridItem>().SetIconQuality(quality);
        }
        public void SetItemLockTextByIndex(int index, string text)
        {
            gridList[index].GetComponent<BagGridItem>().SetLockText(text);
        }
        public void SetItemUpFlagByIndex(int index, bool flag)
        {
            gridList[index].GetComponent<BagGridItem>().SetUpIconActive(flag);
        }
        public void SetItemNewFlagByIndex(int index, bool flag)
        {
            gridList[index].GetComponent<BagGridItem>().SetNewFlag(flag);
        }
        public void SetItemTMPText(int gridindex, int compindex, string text)
        {
            BagGridItem gridItem = gridList[gridindex].GetComponent<BagGridItem>();
            //处理TMP的text，要从item内部查找
            if (compindex < 0)
            {
                // A negative compindex writes the first TMP_Text found anywhere in the slot's
                // hierarchy; otherwise the search starts at the child stored at that position in
                // ChildTransformArray.
                gridItem.GetComponentInChildren<TMPro.TMP_Text>().text = text;
            }
            else
            {
                gridItem.ChildTransformArray[compindex].GetComponentInChildren<TMPro.TMP_Text>().text = text;
            }
        }

        [NoToLua]
        public void InitIconByIndex(int index, string icon, string name, int quality)
        {
            // name is applied only when it is not null, and quality only when it is 0 or more, so
            // callers can leave either one out.
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.SetIcon(icon);
            if (name != null) gridItem.SetItemName(name);
            if (quality >= 0) gridItem.SetIconQuality(quality);
        }
        [NoToLua]
        public void InitItemByIndex(int index, int itemId, long series, string icon, string name, int count, int quality)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            // The itemId and series fields are assigned directly; GetFirstEmptyGrid,
            // GetGridBySeries, ClearGridBySeries and AddGridBySeries all read these fields.
            gridItem.itemId = itemId;
            gridItem.series = series;
            gridItem.SetIcon(icon);
            gridItem.SetSeries(series);
            gridItem.SetItemCount(count);
            gridItem.SetItemName(name);
            gridItem.SetIconQuality(quality);
        }
        
        [NoToLua]
        public void InitItemInforByIndex(int index, int itemId,string icon, string name, string count, int quality, bool isgray)
        {
            // Unlike InitItemByIndex, this leaves series untouched, takes the count as text and
            // also sets the gray state.
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            gridItem.itemId = itemId;
            gridItem.SetIcon(icon);
            gridItem.SetItemCount(count);
            gridItem.SetItemName(name);
            gridItem.SetIconQuality(quality);
            gridItem.SetIconGray(isgray);
        }


        /// <summary>
        /// 设置某一段数据的可见度
        /// </summary>
        /// <param name="dataCount">格子中的数据总数</param>
        /// <param name="flag">显隐标志</param>
        public void SetDataVisible(int dataCount, bool flag)
        {
            // Rows needed for the data, rounded up: 23 items in 5 columns gives 5 rows; 0 items
            // gives 0 rows, so every grid is hidden.
            float count = (float)dataCount / (float)column;
            int rowCount = Mathf.CeilToInt(count);
            for (int i = 0; i < gridList.Count; i++)
            {
                GameObject item = gridList[i];
                // Grids that hold data are shown. Empty grids in the last data row stay visible
                // but are cleared, and grids in later rows are hidden. With 23 items, positions 23
                // and 24 fall in row CeilToInt(24 / 5) = CeilToInt(25 / 5) = 5 and are cleared,
                // while position 25 falls in row 6 and is hidden.
                if (i < dataCount)
                {
                    item.SetActive(true);
                }
                else
                {
                    BagGridItem gridItem = item.GetComponent<BagGridItem>();
                    int tempRow = Mathf.CeilToInt((i + 1) / (float)column);
                    if (tempRow <= rowCount)
                    {
                        item.SetActive(true);
                        gridItem.ClearItem();
                    }
                    else
                    {
                        item.SetActive(false);
                    }
                }
            }
            // row now counts only the data rows, and the content height is not changed here;
            // Autolayout applies it, and ClipVertical then loops over just these rows.
            row = rowCount;
        }
        /// <summary>
        /// 重新布局
        /// </summary>
        public void Autolayout(int x,int y)
        {
            // Moves the content and recomputes its height from the current row, e.g. after
            // SetDataVisible has changed row.
            SetContentLocalPos(x, y);
            SetContentSize();
        }
        /// <summary>
        /// 通过数据集控制单个格子外观
        /// </summary>
        /// <param name="prop">数据集</param>
        public void SetDataProp(DataProp prop, int index)
        {
            BagGridItem gridItem = gridList[index].GetComponent<BagGridItem>();
            // Each entry's key is cast to DataPropKey and applied, in enumeration order, to the
            // grid at list position index.
            foreach (var d in prop)
            {
                switch ((DataPropKey)d.Key)
                {
                    case DataPropKey.eItemID:
                        // A Convert call throws when a value cannot be converted, and the entries
                        // after it are then not applied.
                        gridItem.itemId = Convert.ToInt32(d.Value);
                        break;
                    case DataPropKey.eItemIcon:
                        // A value that is not a string reaches SetIcon as null through the as
                        // cast.
                        gridItem.SetIcon(d.Value as string);
                        break;
                    case DataPropKey.eItemText:
                        gridItem.SetIndexText(d.Value as string);
                        break;
                    case DataPropKey.eItemCount:
                        gridItem.SetItemCount(d.Value.ToString());
                        break;
                    case DataPropKey.eItemName:
                        gridItem.SetItemName(d.Value as string);
                        break;
                    case DataPropKey.eItemQuality:
                        gridItem.SetIconQuality(Convert.ToInt32(d.Value));
                        break;
                    case DataPropKey.eItemGray:
                        gridItem.SetIconGray(Convert.ToBoolean(d.Value));
                        break;
                    case DataPropKey.eItemSeries:
                        // Only SetSeries is called here; unlike InitItemByIndex, this method does
                        // not assign the series field itself.
                        gridItem.SetSeries(Convert.ToInt64(d.Value));
                        break;
                    case DataPropKey.eItemActive:
                        gridItem.gameObject.SetActive(Convert.ToBoolean(d.Value));
                        break;
                    case DataPropKey.eItemBindFlag:
                        gridItem.SetBindIconActive(Convert.ToBoolean(d.Value));
                        break;
                    case DataPropKey.eItemUpFlag:
                        gridItem.SetUpIconActive(Convert.ToBoolean(d.Value));
                        break;
                    // eItemIndex is accepted and ignored; any other unknown key is logged as an
                    // error and skipped.
                    case DataPropKey.eItemIndex:
                        break;

                    default:
                        Debug.LogErrorFormat("undefined key {0}", d.Key);
                        break;
                }
            }
        }
        #endregion
    }

}
