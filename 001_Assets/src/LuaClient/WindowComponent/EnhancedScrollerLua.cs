/*
 * Bridges an EnhancedScroller on the same GameObject to a Lua table. The component makes itself
 * the scroller's delegate and answers its count, size and view requests from C# state. Each new or
 * refreshed cell view is handed to Lua functions looked up on that table. SetScriptObject must run
 * before cells appear for Lua to see them, and ReloadData sets the cell count the scroller reads
 * back. Size and prefab come first from a CellProperties entry, then from the delegates Lua sets,
 * then from the inspector defaults; every index given to Lua is 1-based.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using LuaInterface;
using UnityCommon;
using UnityEngine;

namespace Lua
{
    public class EnhancedScrollerLua : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public delegate int GetPrefabIndex(int dataIndex, int cellIndex);
        public delegate float GetCellHeight(int dataIndex);

        /// <summary>
        /// Per-data-index override. A size of zero or less leaves the height to getCellHeight or
        /// CellSize, while prefabIndex is used whenever an entry exists.
        /// </summary>
        [NoToLua]
        public struct CellProperty
        {
            public int prefabIndex;
            public float size;
        }

        [NoToLua]
        public EnhancedScrollerCellViewLua[] CellViewPrefabs;
        [NoToLua]
        public float CellSize = 100f;
        /// <summary>
        /// Names of the Lua table functions called for a new and for a refreshed cell. They are
        /// read only in SetScriptObject, so set them before calling it.
        /// </summary>
        [NoToLua]
        public string OnSetCellView = "OnSetCellView";
        [NoToLua]
        public string OnRefreshCellView = "OnRefreshCellView";

        // Set from Lua when prefab or size depends on the data.
        public GetPrefabIndex getPrefabIndex;
        public GetCellHeight getCellHeight;

        protected IScriptStringKeyObject _luaRefTable;
        protected IScriptFunction mOnSetCellViewFunc;
        protected IScriptFunction mOnRefreshCellViewFunc;
        /// <summary>
        /// Keyed by the 0-based data index; an entry here overrides both the Lua delegates and the
        /// defaults.
        /// </summary>
        protected readonly Dictionary<int, CellProperty> CellProperties = new Dictionary<int, CellProperty>();

        int mCellCount;

        public EnhancedScroller Scroller
        {
            get;
            private set;
        }

        protected virtual void Awake()
        {
            // Without an EnhancedScroller on this object, Scroller stays null and every wrapper
            // below does nothing.
            Scroller = GetComponent<EnhancedScroller>();
            if (Scroller != null)
            {
                Scroller.Delegate = this;
            }
        }

        public void SetScriptObject(IScriptStringKeyObject table)
        {
            // Drops the old functions and table first, so swapping tables leaves no function of
            // the previous table behind.
            ReleaseScriptObject();
            _luaRefTable = table;
            if (table != null)
            {
                mOnSetCellViewFunc = table.GetFunction(OnSetCellView);
                mOnRefreshCellViewFunc = table.GetFunction(OnRefreshCellView);
            }
        }

        public void ReloadData(int count, float scrollPositionFactor)
        {
            // The count is stored before the reload so the scroller reads the new value through
            // GetNumberOfCells.
            mCellCount = count;
            if (Scroller != null)
            {
                Scroller.ReloadData(scrollPositionFactor);
            }
        }

        public void RefreshActiveCellViews()
        {
            if (Scroller != null)
            {
                Scroller.RefreshActiveCellViews();
            }
        }

        public void JumpToDataIndex(int dataIndex)
        {
            if (Scroller != null)
            {
                Scroller.JumpToDataIndex(dataIndex);
            }
        }

        public virtual EnhancedScrollerCellViewLua GetActiveCellView(int dataIndex)
        {
            return Scroller == null ? null : Scroller.GetActiveCellView(dataIndex) as EnhancedScrollerCellViewLua;
        }

        [NoToLua]
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return mCellCount;
        }

        [NoToLua]
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Example: an entry with size 0 for index 3 falls through, and with getCellHeight
            // unset the result is CellSize, 100 by default.
            CellProperty property;
            if (CellProperties.TryGetValue(dataIndex, out property) && property.size > 0f)
            {
                return property.size;
            }
            if (getCellHeight != null)
            {
                return getCellHeight(dataIndex);
            }
            return CellSize;
        }

        [NoToLua]
        public virtual EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // Prefab choice goes in this order: the CellProperties entry, then getPrefabIndex,
            // else the first prefab at index 0.
            int index = 0;
            CellProperty property;
            if (CellProperties.TryGetValue(dataIndex, out property))
            {
                index = property.prefabIndex;
            }
            else if (getPrefabIndex != null)
            {
                index = getPrefabIndex(dataIndex, cellIndex);
            }

            EnhancedScrollerCellViewLua cell = scroller.GetCellView(CellViewPrefabs[index]) as EnhancedScrollerCellViewLua;
            // Parent and indices are set before the Lua call, so the script and later refreshes
            // see this cell's current slot.
            cell.mParent = this;
            cell.dataIndex = dataIndex;
            cell.cellIndex = cellIndex;

            // With no table the view is returned unfilled. With a table but no function, an error
            // is logged and the view is still returned.
            if (_luaRefTable == null)
            {
                return cell;
            }
            if (mOnSetCellViewFunc == null)
            {
                Debug.LogErrorFormat("unable to find function {0} on window {1}", OnSetCellView, base.name);
                return cell;
            }
            CallCellViewFunc(mOnSetCellViewFunc, cell);
            return cell;
        }

        [NoToLua]
        public virtual void RefreshCellView(EnhancedScrollerCellViewLua cellView)
        {
            if (_luaRefTable == null)
            {
                return;
            }
            if (mOnRefreshCellViewFunc == null)
            {
                Debug.LogErrorFormat("unable to find function {0} on window {1}", OnRefreshCellView, base.name);
                return;
            }
            CallCellViewFunc(mOnRefreshCellViewFunc, cellView);
        }

        // Calls the Lua table's method of that name with the cell's 1-based data index and its view.
        [NoToLua]
        public void CallCellFunction(string name, EnhancedScrollerCellViewLua cellView)
        {
            if (_luaRefTable == null)
            {
                return;
            }
            // Unlike CallCellViewFunc, this passes no cell index: Lua gets the data index plus one
            // and the widget or view.
            _luaRefTable.Call(name, cellView.dataIndex + 1, CellObject(cellView));
        }

        void CallCellViewFunc(IScriptFunction func, EnhancedScrollerCellViewLua cellView)
        {
            // Lua receives the table as self, then dataIndex + 1 and cellIndex + 1 (data index 0
            // arrives as 1), then the widget or view.
            func.BeginPCall();
            func.Push(_luaRefTable);
            func.Push(cellView.dataIndex + 1);
            func.Push(cellView.cellIndex + 1);
            func.Push(CellObject(cellView));
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua gets the cell's mWidget when it has one, and the cell view itself otherwise.
        /// </summary>
        static object CellObject(EnhancedScrollerCellViewLua cellView)
        {
            if (cellView.mWidget != null)
            {
                return cellView.mWidget;
            }
            return cellView;
        }

        void ReleaseScriptObject()
        {
            if (mOnSetCellViewFunc != null)
            {
                mOnSetCellViewFunc.Dispose();
                mOnSetCellViewFunc = null;
            }
            if (mOnRefreshCellViewFunc != null)
            {
                mOnRefreshCellViewFunc.Dispose();
                mOnRefreshCellViewFunc = null;
            }
            // The table is disposed only while LuaClient.Instance exists; either way the reference
            // is dropped.
            if (_luaRefTable != null)
            {
                if (LuaClient.Instance != null)
                {
                    _luaRefTable.Dispose();
                }
                _luaRefTable = null;
            }
        }

        protected virtual void OnDestroy()
        {
            ReleaseScriptObject();
        }
    }
}
