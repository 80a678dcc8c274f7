/*
 * Lays out a grid of cloned slot items inside the scroll content and keeps an add panel just below
 * the last row. CreateGrids builds the grid and shows the panel. ReMoveAllGrids tears the grid
 * down and returns the panel to first-row height, and GetGrid reads items in creation order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using AdvancedInspector;

namespace VELNOZO
{
    public class TeamSlotView :VELNOZOScrollViewBase
    {
        public Transform AddPanel;
        /// <summary>
        /// Nothing happens when row_ is zero, so callers must pass a row count. New items are
        /// appended to gridList without clearing it first.
        /// </summary>
        public override void CreateGrids(int row_ = 0, int colum_ = 0,bool IsHalfAnhorX = false, bool IsReSetCenteLocalPos = true)
        {
            if (row_ == 0)
            {
                return;
            }
            row = (row_ != 0) ? row_ : this.row;
            column = (colum_ != 0) ? colum_ : this.column;
          
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    GameObject tmp = GameObject.Instantiate(slotItem);                
                    // Example: itemWidth 100, spacePosX 10, itemHeight 80, spacePosY 10 and zero
                    // offsets put row 1, column 2 at (220, -90).
                    tmp.transform.localPosition = new Vector3((itemWidth + spacePosX) * j + itemOffsetX,
                        -(spacePosY + itemHeight) * i + itemOffsetY, 0);
                    tmp.transform.SetParent(content.transform, false);
                    this.gridList.Add(tmp);
                }                
            }
            // The panel sits one row-step below the last row, e.g. three rows give y = -270 +
            // itemOffsetY. Each call also adds itemOffsetX to the panel's current x.
            AddPanel.localPosition = new Vector3(AddPanel.localPosition.x+ itemOffsetX, -(spacePosY + itemHeight) * row + itemOffsetY, 0);
            AddPanel.gameObject.SetActive(true);
        }

        void SetAddPanelPos()
        {
            AddPanel.localPosition = new Vector3(AddPanel.localPosition.x, itemOffsetY, 0);
            SetAddPanelActive(true);
        }
        public void SetAddPanelActive(bool istrue)
        {
            AddPanel.gameObject.SetActive(istrue);
        }

        public override void ReMoveAllGrids()
        {
            SetAddPanelActive(false);
            // Only active grids are destroyed; inactive ones are just detached and dropped from
            // the list.
            foreach (var grid in this.gridList)
            {
                grid.transform.parent = null;
                if (grid.activeSelf)
                {
                    GameObject.Destroy(grid);
                }
            }
            this.gridList.Clear();
            SetAddPanelPos();
        }
        
        public GameObject GetGrid(int index)
        {
            if (this.gridList == null || index >= this.gridList.Count)
            {
                return null;
            }

            return this.gridList[index];
        }
    }

 
}
