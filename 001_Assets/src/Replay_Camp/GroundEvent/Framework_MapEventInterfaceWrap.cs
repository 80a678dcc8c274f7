/*
 * Exposes the static Create_Ground_FogEffectControl of MapEventInterface to Lua through ToLua. It
 * reads one 64-bit integer argument and returns nothing; exceptions become Lua errors.
 */
using System;
using LuaInterface;

public class Framework_MapEventInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(Framework.MapEventInterface), typeof(System.Object));
        L.RegFunction("Create_Ground_FogEffectControl", Create_Ground_FogEffectControl);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Create_Ground_FogEffectControl(IntPtr L)
    {
        try
        {
            // Requires exactly one argument, checked as a 64-bit integer.
            ToLua.CheckArgsCount(L, 1);
            long arg0 = LuaDLL.tolua_checkint64(L, 1);
            Framework.MapEventInterface.Create_Ground_FogEffectControl(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
