using LuaInterface;

namespace Lua
{
    // The Lua table of an application object (LuaApplication, the chat and input handlers) with its methods looked up once by index.
    public class LuaFunctionTable : LuaMethodTable
    {
        public LuaFunctionTable(LuaTable table, int methodcount)
            : base(table, methodcount)
        {
        }
    }
}
