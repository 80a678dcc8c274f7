/*
 * Exposes MapEventTrigger's static Create_MapEventTrigger to Lua through ToLua, registered under
 * MonoBehaviour. It takes one 64-bit integer and returns nothing.
 */
using System;
using LuaInterface;

public class Framework_MapEventTriggerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(Framework.MapEventTrigger), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("Create_MapEventTrigger", Create_MapEventTrigger);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Create_MapEventTrigger(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            long arg0 = LuaDLL.tolua_checkint64(L, 1);
            Framework.MapEventTrigger.Create_MapEventTrigger(arg0);
            return 0;
        }
        catch (Exception e)
        {
            // Exceptions are reported to Lua as errors through toluaL_exception.
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
