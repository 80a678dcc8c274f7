/*
 * Subclass of LuaMethodTable that forwards only the table and the method count.
 */
using LuaInterface;

namespace Lua
{
    public class LuaFunctionTable : LuaMethodTable
    {
        public LuaFunctionTable(LuaTable table, int methodcount)
            : base(table, methodcount)
        {
        }
    }
}
