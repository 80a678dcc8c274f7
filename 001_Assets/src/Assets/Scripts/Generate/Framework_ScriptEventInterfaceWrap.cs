/*
 * Exposes ScriptEventInterface to Lua as a plain object type, with a static Instance function that
 * returns its singleton and an instance SetTable method.
 */
using System;
using LuaInterface;

public class Framework_ScriptEventInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(Framework.ScriptEventInterface), typeof(System.Object));
        // Registered as a function rather than a property, so scripts call Instance() with no
        // arguments.
        L.RegFunction("Instance", Instance);
        L.RegFunction("SetTable", SetTable);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Instance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            // Fetched through the UnityCommon singleton helper on every call.
            Framework.ScriptEventInterface o = UnityCommon.Singleton<Framework.ScriptEventInterface>.Instance();
            ToLua.PushObject(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetTable(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // The first argument is the object obtained from Instance() and the second is a
            // string.
            Framework.ScriptEventInterface obj = (Framework.ScriptEventInterface)ToLua.CheckObject(L, 1, typeof(Framework.ScriptEventInterface));
            string arg0 = ToLua.CheckString(L, 2);
            obj.SetTable(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
