/*
 * List entry with its position index and a dirty flag that starts true.
 */
using UnityEngine;
using LuaInterface;

namespace VELNOZO
{
    public class VELNOZOListItem : VELNOZOWidgetBase
    {
        public int Index;
        public bool IsDirty = true;
    }
}
