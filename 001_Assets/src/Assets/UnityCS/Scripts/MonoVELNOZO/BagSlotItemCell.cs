/*
 * Holds a cell index and a list of bag grid items, with a getter that hands out that same list.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace VELNOZO
{
    /// <summary>
    /// 合成界面的格子Cell
    /// </summary>
    public class BagSlotItemCell : MonoBehaviour
    {
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("components")]
        public int cellIndex;

        //格子Item的运行时的数据部分列表
		[NoToLua]
        public List<BagGridItem> girdItemList = new List<BagGridItem>();
        /// <summary>
        /// Returns the live list, so callers that add or remove items change this cell's contents.
        /// </summary>
        public List<BagGridItem> GetGirdItemList()
        {
            return girdItemList;
        }
    }
}
