/*
 * List item that holds child cells. GetItem returns Cells[index], and an index out of range
 * throws.
 */
using UnityEngine;
using LuaInterface;

namespace VELNOZO
{
    public class VELNOZOListColumn : VELNOZOListItem
    {
        // 子项
        [NoToLua] public VELNOZOListItem[] Cells;

        public VELNOZOListItem GetItem(int index)
        {
            return Cells[index];
        }
    } 
}
