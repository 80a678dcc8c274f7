/*
 * Exposes ApplicationStateController to Lua as a class with two static calls, ChangeState and
 * GetCurrentState, which pass the state as a plain integer.
 */
using System;
using LuaInterface;

public class ApplicationStateControllerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(ApplicationStateController), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("ChangeState", ChangeState);
        L.RegFunction("GetCurrentState", GetCurrentState);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeState(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // The cast truncates the Lua number, so 2.7 becomes state 2.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            ApplicationStateController.ChangeState(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetCurrentState(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            int o = ApplicationStateController.GetCurrentState();
            // Returns one value, the current state as a Lua integer.
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
