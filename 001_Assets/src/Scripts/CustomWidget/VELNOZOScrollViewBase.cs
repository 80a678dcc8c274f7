/*
 * Lays out a grid of item clones inside a scroll view's content rectangle at computed local
 * positions, and sizes that rectangle to fit. CreateGrids sets the row and column counts, sizes
 * the content, then instantiates row by row into gridList. ReCreateGrids only appends rows,
 * BindData hands gridList to a caller's delegate, and ReMoveAllGrids destroys the clones. The drag
 * callbacks keep isScrolling true from begin drag to end drag.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOScrollViewBase : MonoBehaviour, CSGUIIDragEvent
    {
        [AdvancedInspector.GroupAttribute("item预制"), AdvancedInspector.InspectAttribute]
        public GameObject slotItem;

        [AdvancedInspector.GroupAttribute("scrollview的conten引用"), AdvancedInspector.InspectAttribute] public GameObject content;

        [AdvancedInspector.GroupAttribute("Content的transform引用"), AdvancedInspector.InspectAttribute] public RectTransform cachRrect;

        [HideInInspector] public int row = 6;

        [HideInInspector] public int column = 5;

        [NonSerialized] public List<GameObject> gridList = new List<GameObject>();
   
        [AdvancedInspector.GroupAttribute("item间隔"), AdvancedInspector.InspectAttribute] public int spacePosX = 10;

        [AdvancedInspector.GroupAttribute("item间隔"), AdvancedInspector.InspectAttribute] public int spacePosY = 10;

        [AdvancedInspector.GroupAttribute("item起始坐标"), AdvancedInspector.InspectAttribute] public int itemOffsetX = 3;

        [AdvancedInspector.GroupAttribute("item起始坐标"), AdvancedInspector.InspectAttribute] public int itemOffsetY = -3;

        [AdvancedInspector.GroupAttribute("item itemsize"), AdvancedInspector.InspectAttribute] public int itemWidth = 94;

        [AdvancedInspector.GroupAttribute("item itemsize"), AdvancedInspector.InspectAttribute] public int itemHeight = 94;

        [HideInInspector] public bool isScrolling;

        [HideInInspector] public int contentWidth;

        [HideInInspector] public int contentHight;

        [AdvancedInspector.GroupAttribute("content修正"), AdvancedInspector.InspectAttribute] public int widthOffset;

        [AdvancedInspector.GroupAttribute("content修正"), AdvancedInspector.InspectAttribute] public int hightOffset;

        public delegate void BindDataDelegate(List<GameObject> gridList);

        public virtual void CreateGrids(int row_ = 0, int colum_ = 0, bool IsHalfAnhorX = false,
            bool IsReSetCenteLocalPos = true)
        {
            // A row_ of 0 skips everything, so past this point row always equals row_, while a
            // colum_ of 0 keeps the current column.
            if (row_ == 0)
            {
                return;
            }
            //计算需要的grid个数
            row = row_ != 0 ? row_ : row;
            column = colum_ != 0 ? colum_ : column;

            //content重新设置 为了适应IsHalfAnhorX
            if (IsReSetCenteLocalPos)
            {
                this.SetContentLocalPos(0, 0);
            }

            // The size must be set before the loop, because the half-anchored position reads
            // contentWidth.
            this.SetContentSize();
            //实例化grid并添加到content
            for (var i = 0; i < row; i++)
            {
                for (var j = 0; j < column; j++)
                {
                    var go = Instantiate(this.slotItem);

                    if (IsHalfAnhorX)
                    {
                        // Centres the row on the content: with the defaults and 5 columns
                        // contentWidth is 523, so column 0 lands at -261 + 47 + 3 = -211, using
                        // integer division.
                        go.transform.localPosition = new Vector3(-this.contentWidth / 2 + itemWidth / 2 + (itemWidth + this.spacePosX) * j + itemOffsetX, -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    }
                    else
                    {
                        // Left-top layout: with the defaults, column 2 of row 1 lands at x = 104*2
                        // + 3 = 211, y = -104 - 3 = -107.
                        go.transform.localPosition = new Vector3((itemWidth + this.spacePosX) * j + itemOffsetX, -(this.spacePosY + this.itemHeight) * i + itemOffsetY, 0);
                    }
                    // Parenting with worldPositionStays false keeps the local position just
                    // assigned.
                    go.transform.SetParent(content.transform, false);
                    // Appends without clearing, so gridList keeps growing across calls until
                    // ReMoveAllGrids.
                    gridList.Add(go);
                }
            }
        }

        public virtual void ReCreateGrids(int newRow)
        {
            // Only grows: a newRow that is not larger changes nothing, and new rows always use the
            // left-top formula, whatever CreateGrids was given.
            if (newRow > row)
            {
                for (var i = row; i < newRow; i++)
                {
                    for (var j = 0; j < column; j++)
                    {
                        var go = Instantiate(this.slotItem);


                        var pos = new Vector3((itemWidth + this.spacePosX) * j + itemOffsetX, -(this.spacePosY + this.itemHeight) * i + itemOffsetY, 0);
                        go.transform.localPosition = pos;
                        go.transform.SetParent(content.transform, false);
                        gridList.Add(go);
                    }
                }
                row = newRow;
                this.SetContentSize();
            }
        }

        public virtual void BindData(BindDataDelegate onBindDataEvent)
        {
            // The delegate gets the live list in row-major order, so the item at row r and column
            // c sits at r*column + c.
            if(onBindDataEvent!=null)
            onBindDataEvent(gridList);
        }
        public virtual void ReMoveAllGrids()
        {
            foreach (var go in gridList)
            {
                // Detaching takes the item out of the content at once, since Destroy only takes
                // effect later in the frame.
                go.transform.parent = null;
                Destroy(go);
            }
            //remove the items completely
            gridList.Clear();
        }

        public virtual void SetContentSize()
        {
            // Each column takes itemWidth plus spacing, then the start offset and the manual
            // correction are added.
            contentWidth = column * (itemWidth + this.spacePosX) + itemOffsetX+widthOffset;
            // With the defaults and 6 rows this gives 6*104 - 3 + 0 = 621.
            contentHight = row * (itemHeight + this.spacePosY)+ itemOffsetY+hightOffset;//拓展content的height

            cachRrect.sizeDelta = new Vector2(contentWidth, contentHight);
        }

        public virtual void SetContentLocalPos(int x, int y, int z = 0)
        {
            cachRrect.localPosition = new Vector3(x, y, z);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            isScrolling = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            isScrolling = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            isScrolling = true;
        }

    }
}
