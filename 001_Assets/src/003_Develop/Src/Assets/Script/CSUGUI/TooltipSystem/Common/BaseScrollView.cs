/*
 * Lays out a grid of cloned item objects inside a scroll view's content and sizes the content
 * rectangle to fit them. CreateGrids stores the row and column counts, can reset the content
 * position, sizes the content, then clones the item prefab row by row into gridList under content.
 * ReCreateGrids only appends rows beyond the current count. BindData passes gridList to a caller's
 * delegate to fill, and ReMoveAllGrids destroys every clone. The drag callbacks keep isScrolling
 * true from drag start to drag end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace VELNOZO
{
    public class BaseScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item预制")]
        public GameObject slotItem = null;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("scrollview的conten引用")]
        public GameObject content = null;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("Content的transform引用")]
        public RectTransform cachRrect = null;
        [HideInInspector]
        public bool isScrolling = false;
        [HideInInspector]
        public int contentWidth = 0;
        [HideInInspector]
        public int contentHight = 0;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("content修正")]
        public int widthOffset = 0;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("content修正")]
        public int hightOffset = 0;

        [AdvancedInspector.Group("初始化数据")]
        public int row = 6;
        [AdvancedInspector.Group("初始化数据")]
        public int column = 5;

        [System.NonSerialized]
        public List<GameObject> gridList = new List<GameObject>();

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item间隔")]
        public int spacePosX = 10;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item间隔")]
        public int spacePosY = 10;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item起始坐标")]
        public int itemOffsetX = 3;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item起始坐标")]
        public int itemOffsetY = -3;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item itemsize")]
        public int itemWidth = 94;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("item itemsize")]
        public int itemHeight = 94;

        public virtual void CreateGrids(int row_ = 0, int colum_ = 0, bool IsHalfAnhorX = false, bool IsReSetCenteLocalPos = true)
        {
            // A row_ of 0 returns before anything is built, so calling with the default arguments
            // creates nothing, and the fallback to the stored row on the next lines is never
            // taken; a colum_ of 0 does fall back to column.
            if (row_ == 0)
            {
                return;
            }
            row = (row_ != 0) ? row_ : this.row;
            column = (colum_ != 0) ? colum_ : this.column;
            if (IsReSetCenteLocalPos)
            {
                SetContentLocalPos(0, 0, 0);
            }
            // The size must be computed before the loop because the centred layout below reads
            // contentWidth.
            SetContentSize();
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    GameObject tmp = GameObject.Instantiate(slotItem);
                    if (IsHalfAnhorX)
                    {
                        // Centred layout in integer arithmetic: with 5 columns, itemWidth 94,
                        // spacePosX 10, itemOffsetX 3 and widthOffset 0, contentWidth is 523, so
                        // -523/2 = -261 and column 0 sits at x = -261 + 47 + 3 = -211, with each
                        // later column 104 further right.
                        tmp.transform.localPosition = new Vector3(-contentWidth / 2 + itemWidth / 2 + (itemWidth + spacePosX) * j + itemOffsetX,
                       -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    }
                    else
                    {
                        // Left-aligned layout: column j starts at x = 104*j + 3 and row i at y =
                        // -104*i - 3 with the default sizes, so rows go downward.
                        tmp.transform.localPosition = new Vector3((itemWidth + spacePosX) * j + itemOffsetX,
                            -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    }

                    // Passing false keeps the localPosition just set, which is now measured
                    // relative to content.
                    tmp.transform.SetParent(content.transform, false);
                    this.gridList.Add(tmp);
                }
            }
        }

        public virtual void ReCreateGrids(int newRow)
        {
            // The grid only grows: a newRow at or below row does nothing and removes no items.
            // Added rows always use the left-aligned layout, even if the grid was first built
            // centred.
            if (newRow > row)
            {
                for (int i = row; i < newRow; i++)
                {
                    for (int j = 0; j < column; j++)
                    {
                        GameObject tmp = GameObject.Instantiate(slotItem);
                        Vector3 localPos = new Vector3((itemWidth + spacePosX) * j + itemOffsetX,
                           -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                        tmp.transform.localPosition = localPos;
                        tmp.transform.SetParent(content.transform, false);
                        this.gridList.Add(tmp);
                    }
                }
                // row is updated only after the loop, because the loop starts from the old row
                // count.
                row = newRow;
                SetContentSize();
            }
        }

        public virtual void BindData(BindDataDelegate onBindDataEvent)
        {
            if (onBindDataEvent != null)
            {
                // The delegate receives gridList itself, so anything it changes in the list
                // changes the grid's own list.
                onBindDataEvent(this.gridList);
            }
        }
        public List<GameObject> GetAllGrid()
        {
            return gridList;

        }
        /// <summary>
        /// row and column keep their values after the clear, so a later ReCreateGrids adds only
        /// rows beyond the old count.
        /// </summary>
        public virtual void ReMoveAllGrids()
        {
            foreach (var grid in this.gridList)
            {
                GameObject.Destroy(grid);
            }
            this.gridList.Clear();
        }

        public delegate void BindDataDelegate(List<GameObject> gridList);

        public virtual void SetContentSize()
        {
            // With the defaults (6 rows, 5 columns, 94-unit items, spacing 10, offsets 3 and -3,
            // no corrections), the width is 5*104 + 3 = 523 and the height is 6*104 - 3 = 621.
            this.contentWidth = column * (itemWidth + spacePosX) + itemOffsetX + this.widthOffset;
            this.contentHight = row * (itemHeight + spacePosY) + itemOffsetY + this.hightOffset;
            this.cachRrect.sizeDelta = new Vector2(this.contentWidth, this.contentHight);
        }
        public virtual void SetContentLocalPos(int x, int y, int z = 0)
        {
            this.cachRrect.localPosition = new Vector3(x, y, z);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            this.isScrolling = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            this.isScrolling = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            this.isScrolling = true;
        }
    }

}
