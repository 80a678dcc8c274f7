/*
 * Cell views for a Lua-driven EnhancedScroller. Each cell caches its VELNOZOWidgetBase on Awake
 * and forwards refreshes and named function calls to the owning EnhancedScrollerLua held in
 * mParent. A clickable variant turns each pointer click into a "CellCall" call. A grid column
 * holds one row of child cells, which share its parent and get consecutive data indices from Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;
using UnityCommon;
using VELNOZO;
using EnhancedUI.EnhancedScroller;

namespace Lua
{
    public class EnhancedScrollerCellViewLua : EnhancedScrollerCellView
    {
        [NoToLua]
        internal VELNOZOWidgetBase mWidget;
        [NoToLua]
        internal EnhancedScrollerLua mParent;

        public override void RefreshCellView()
        {
            mParent.RefreshCellView(this);
        }

        public virtual void CallCellFunction(string arg)
        {
            if (mParent != null)
                mParent.CallCellFunction(arg, this);
        }

        void Awake()
        {
            mWidget = GetComponent<VELNOZOWidgetBase>();
        }

        protected virtual void OnDestroy()
        {
            mParent = null;
        }
    }

    public class EnhancedScrollerClickCellViewLua : EnhancedScrollerCellViewLua, IPointerClickHandler
    {
        public override void CallCellFunction(string arg)
        {
            base.CallCellFunction(arg);
        }

        void Awake()
        {
            mWidget = GetComponent<VELNOZOWidgetBase>();
        }

        protected override void OnDestroy()
        {
            mParent = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            CallCellFunction("CellCall");
        }
    }

    public class EnhancedScrollerGridColumn : EnhancedScrollerCellViewLua
    {
        public EnhancedScrollerCellViewLua[] Cells;

        [NoToLua]
        public void Init(EnhancedScrollerGridLua parent, int dataIndex, int columns)
        {
            mParent = parent;
            for (int i = 0; i < Cells.Length; ++i)
            {
                Cells[i].mParent = mParent;
                // A child's data index is the row index times the column count plus its slot. For
                // example, row 3 with 5 columns gives children 15 through 19.
                Cells[i].dataIndex = dataIndex * columns + i;
            }
        }
    }
}
