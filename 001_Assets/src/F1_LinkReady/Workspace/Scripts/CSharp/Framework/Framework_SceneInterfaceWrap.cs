/*
 * Exposes SceneInterface.LoadSceneMap and SetSceneAllReady to Lua as a static library; each
 * wrapper checks the argument count and types, calls the C# method and returns nothing to Lua.
 */
using System;
using LuaInterface;

public class Framework_SceneInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("SceneInterface");
        L.RegFunction("LoadSceneMap", LoadSceneMap);
        L.RegFunction("SetSceneAllReady", SetSceneAllReady);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadSceneMap(IntPtr L)
    {
        try
        {
            // Exactly eight arguments are required; numbers arrive as Lua doubles and the casts
            // drop any fraction, so 3.7 becomes 3.
            ToLua.CheckArgsCount(L, 8);
            ushort arg0 = (ushort)LuaDLL.luaL_checknumber(L, 1);
            ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 2);
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
            int arg4 = (int)LuaDLL.luaL_checknumber(L, 5);
            string arg5 = ToLua.CheckString(L, 6);
            string arg6 = ToLua.CheckString(L, 7);
            int arg7 = (int)LuaDLL.luaL_checknumber(L, 8);
            Framework.SceneInterface.LoadSceneMap(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
            // Returning 0 tells Lua that the call pushed no results.
            return 0;
        }
        catch (Exception e)
        {
            // The exception is passed to toluaL_exception instead of being thrown out to the
            // native Lua caller.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetSceneAllReady(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
            Framework.SceneInterface.SetSceneAllReady(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
