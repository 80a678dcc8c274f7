/*
 * Registers a static Lua library named AppDataModel with two functions that pass their two
 * arguments on to AppDataModel's config getters and push the result back to Lua.
 */
using System;
using LuaInterface;

public class AppDataModelWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("AppDataModel");
        L.RegFunction("AppConfig_GetString", AppConfig_GetString);
        L.RegFunction("AppConfig_GetInt", AppConfig_GetInt);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AppConfig_GetString(IntPtr L)
    {
        try
        {
            // Exactly two arguments are required; both must be strings here.
            ToLua.CheckArgsCount(L, 2);
            LuaDLL.lua_pushstring(L, AppDataModel.AppConfig_GetString(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            // Exceptions become Lua errors.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AppConfig_GetInt(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // The second argument must be a number, and it is truncated to an int before being
            // passed on.
            LuaDLL.lua_pushinteger(L, AppDataModel.AppConfig_GetInt(ToLua.CheckString(L, 1), (int)LuaDLL.luaL_checknumber(L, 2)));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

}
