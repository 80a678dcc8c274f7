/*
 * Publishes DeviceHelper to Lua as a static library named DeviceHelper, with no instances
 * involved. It offers a callback installer, two calls that return one string each, and two
 * delegate properties. Lua functions are turned into C# Action delegates by CheckDelegate, so C#
 * code that invokes onDeviceEvent or onKeyPressEvent calls back into Lua. SetCallbacks and the two
 * setters take the same two delegate shapes: one with two string parameters and one with a single
 * string. Every wrapper reports a C# exception to Lua as an error.
 */
using System ;
using UnityEngine ;
using LuaInterface ;

public class Helpers_DeviceHelperWrap
{
    public Helpers_DeviceHelperWrap()
    {
    }

    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("DeviceHelper");
        L.RegFunction("SetCallbacks", SetCallbacks);
        L.RegFunction("ExecCmd", ExecCmd);
        L.RegFunction("ExecuteReflection", ExecuteReflection);
        L.RegVar("onDeviceEvent", get_onDeviceEvent, set_onDeviceEvent);
        L.RegVar("onKeyPressEvent", get_onKeyPressEvent, set_onKeyPressEvent);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCallbacks(IntPtr L)
    {
        try
        {
            // Exactly two arguments are required. CheckDelegate turns the first into an Action
            // taking two strings and the second into an Action taking one string.
            ToLua.CheckArgsCount(L, 2);
            System.Action<System.String, System.String> arg0 = (System.Action<System.String, System.String>)ToLua.CheckDelegate<System.Action<System.String, System.String>>(L, 1);
            System.Action<System.String> arg1 = (System.Action<System.String>)ToLua.CheckDelegate<System.Action<System.String>>(L, 2);
            Helpers.DeviceHelper.SetCallbacks(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ExecCmd(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            System.String arg0 = ToLua.CheckString(L, 1);
            System.String arg1 = ToLua.CheckString(L, 2);
            System.String o = Helpers.DeviceHelper.ExecCmd(arg0, arg1);
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ExecuteReflection(IntPtr L)
    {
        try
        {
            // Exactly four string arguments are required. They are forwarded in order, and the
            // single string result goes back to Lua.
            ToLua.CheckArgsCount(L, 4);
            System.String arg0 = ToLua.CheckString(L, 1);
            System.String arg1 = ToLua.CheckString(L, 2);
            System.String arg2 = ToLua.CheckString(L, 3);
            System.String arg3 = ToLua.CheckString(L, 4);
            System.String o = Helpers.DeviceHelper.ExecuteReflection(arg0, arg1, arg2, arg3);
            LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_onDeviceEvent(IntPtr L)
    {
        try
        {
            // Pushes the delegate currently stored in the static field. No arguments are read,
            // because the library is a static table.
            ToLua.Push(L, Helpers.DeviceHelper.onDeviceEvent);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_onKeyPressEvent(IntPtr L)
    {
        try
        {
            ToLua.Push(L, Helpers.DeviceHelper.onKeyPressEvent);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_onDeviceEvent(IntPtr L)
    {
        try
        {
            // A Lua assignment such as DeviceHelper.onDeviceEvent = f arrives with the library
            // table at index 1 and f at index 2. The converted delegate replaces whatever the
            // field held before; it is not added to it.
            System.Action<System.String, System.String> arg0 = (System.Action<System.String, System.String>)ToLua.CheckDelegate<System.Action<System.String, System.String>>(L, 2);
            Helpers.DeviceHelper.onDeviceEvent = arg0;
			return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_onKeyPressEvent(IntPtr L)
    {
        try
        {
            // Same pattern as the setter above: the value at index 2 becomes an Action taking one
            // string and overwrites the field.
            System.Action<System.String> arg0 = (System.Action<System.String>)ToLua.CheckDelegate<System.Action<System.String>>(L, 2);
            Helpers.DeviceHelper.onKeyPressEvent = arg0;
			return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
