/*
 * Lays a flat data list out as a grid on top of EnhancedScrollerLua, where each scroller index
 * counts a row rather than an item. Each row view is an EnhancedScrollerGridColumn whose child
 * cells cover Columns consecutive items. GetCellView picks a prefab for the row, initialises the
 * children and calls the Lua set-cell function, while RefreshCellView calls the Lua refresh
 * function for an existing row. Both push the Lua table, the indices, the row and then every child
 * cell. Depending on hasWidget, they pass the components themselves or their cached widgets.
 */
using UnityEngine;
using UnityCommon;
using LuaInterface;
using Common;
using VELNOZO;
using EnhancedUI.EnhancedScroller;

namespace Lua
{
    public class EnhancedScrollerGridLua : EnhancedScrollerLua
    {
        public int Columns = 5;

        [NoToLua]
        public bool hasWidget = true;

        protected override void Awake()
        {
            base.Awake();
        }

        public override EnhancedScrollerCellViewLua GetActiveCellView(int dataIndex)
        {
            // A data item maps to row dataIndex / Columns and slot dataIndex % Columns, so with 5
            // columns item 12 is row 2, slot 2. The result is null when that row is not currently
            // active.
            int index = dataIndex / Columns;
            EnhancedScrollerGridColumn tempView = Scroller.GetActiveCellView(index) as EnhancedScrollerGridColumn;
            if (tempView == null)
                return null;

            return tempView.Cells[dataIndex % Columns];
        }

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            EnhancedScrollerGridColumn cell = null;
            int index = 0;
            CellProperty property;
            // A row without a CellProperty entry falls back to the first prefab in
            // CellViewPrefabs.
            if (CellProperties.TryGetValue(dataIndex, out property))
            {
                index = property.prefabIndex;
            }

            cell = scroller.GetCellView(CellViewPrefabs[index]) as EnhancedScrollerGridColumn;
            cell.Init(this, dataIndex, Columns);

            // Without a bound Lua table, the row is still initialised and returned, but no Lua
            // callback runs.
            if (_luaRefTable == null)
                return cell;

            if (mOnSetCellViewFunc == null)
            {
                Debug.LogErrorFormat("unable to find function {0} on window {1}", OnSetCellView, base.name);
                return cell;
            }

            if (hasWidget)
            {
                CallScrollFuncWidget( mOnSetCellViewFunc, dataIndex, cellIndex, cell);
            }
            else
            {
                CallScrollFunc(mOnSetCellViewFunc, dataIndex, cellIndex, cell);
            }
            
            return cell;
        }

        [NoToLua]
        public override void RefreshCellView(EnhancedScrollerCellViewLua cellView)
        {
            if (mOnRefreshCellViewFunc == null)
            {
                Debug.LogErrorFormat("unable to find function {0} on window {1}", OnRefreshCellView, base.name);
                return;
            }

            EnhancedScrollerGridColumn GridColumn = cellView as EnhancedScrollerGridColumn;
            if (GridColumn == null) return;

            if (hasWidget)
            {
                CallScrollFuncWidget(mOnRefreshCellViewFunc, cellView.dataIndex, cellView.cellIndex, GridColumn);
            }
            else
            { 
                CallScrollFunc(mOnRefreshCellViewFunc, cellView.dataIndex, cellView.cellIndex, GridColumn);
            }
            
        }

        private void CallScrollFunc(IScriptFunction func, int dataIndex, int cellIndex, EnhancedScrollerGridColumn cellView)
        {
            // Rows whose Cells array is null skip the Lua call entirely.
            if (cellView.Cells == null)
                return;

            func.BeginPCall();
            func.Push(_luaRefTable);
            // Indices become one-based for Lua, so scroller row 0 arrives as 1. The Lua function
            // then receives one extra argument per child cell, so its parameter count follows
            // Cells.Length.
            func.Push(dataIndex + 1);
            func.Push(cellIndex + 1);
            func.Push(cellView);
            for (int i = 0; i < cellView.Cells.Length; i++)
            {
                func.Push(cellView.Cells[i]);
            }
            func.PCall();
            func.EndPCall();
        }

        private void CallScrollFuncWidget(IScriptFunction func, int dataIndex, int cellIndex, EnhancedScrollerGridColumn cellView)
        {
            if (cellView.Cells == null)
                return;

            func.BeginPCall();
            func.Push(_luaRefTable);
            func.Push(dataIndex + 1);
            func.Push(cellIndex + 1);
            func.Push(cellView.mWidget);
            for (int i = 0; i < cellView.Cells.Length; i++)
            {
                func.Push(cellView.Cells[i].mWidget);
            }
            func.PCall();
            func.EndPCall();
        }
    }
}
