/*
 * Exposes Framework.DropObjectInterface to Lua as a class deriving from MonoBehaviour, and routes
 * calls to its static Create_DropObjectCollector overloads by argument count.
 */
using System;
using LuaInterface;

public class Framework_DropObjectInterfaceWrap
{
    public static void Register(LuaState L)
    {
        // Declaring MonoBehaviour as the base links this Lua class to the parent type's
        // registration.
        L.BeginClass(typeof(Framework.DropObjectInterface), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("Create_DropObjectCollector", Create_DropObjectCollector);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Create_DropObjectCollector(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // The overload is chosen by stack size: two values go to (long, float) and three to
            // (long, float, float). For example, Create_DropObjectCollector(7, 2.5) takes this
            // branch.
            if (count == 2)
            {
                long arg0 = LuaDLL.tolua_checkint64(L, 1);
                float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
                Framework.DropObjectInterface.Create_DropObjectCollector(arg0, arg1);
                return 0;
            }
            else if (count == 3)
            {
                long arg0 = LuaDLL.tolua_checkint64(L, 1);
                float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
                float arg2 = (float)LuaDLL.luaL_checknumber(L, 3);
                Framework.DropObjectInterface.Create_DropObjectCollector(arg0, arg1, arg2);
                return 0;
            }
            else
            {
                // Any other count raises a Lua error naming the method instead of guessing an
                // overload.
                return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.DropObjectInterface.Create_DropObjectCollector");
            }
        }
        catch (Exception e)
        {
            // C# exceptions are turned into Lua errors so they do not cross the native boundary.
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
