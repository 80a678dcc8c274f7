/*
 * Exposes NetworkManagerBase to Lua through tolua. Register declares the class with object as its
 * base and binds three Lua names to the static functions below. Each function reads its arguments
 * from the Lua stack, with index 1 as the manager instance, then calls the C# method and returns
 * how many results it pushed. Any exception is turned into a Lua error instead of escaping into
 * native code.
 */
using System;
using LuaInterface;
using NetWorkUnit;

public class NetWorkUnit_NetworkManagerBaseWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(NetworkManagerBase), typeof(object));
        L.RegFunction("Connect", Connect);
        L.RegFunction("SetOnSocketCommunicateDelegate", SetOnSocketCommunicateDelegate);
        L.RegFunction("SetOnSocketErrorEventDelegate", SetOnSocketErrorEventDelegate);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Connect(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            string address = ToLua.CheckString(L, 2);
            // luaL_checknumber yields a double, so a port of 8080.9 truncates to 8080.
            int port = (int)LuaDLL.luaL_checknumber(L, 3);
            // The fourth argument is optional; with only self, address and port given, index is 0.
            int index = count > 3 ? (int)LuaDLL.luaL_checknumber(L, 4) : 0;
            obj.Connect(address, port, index);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetOnSocketCommunicateDelegate(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            // Exactly self plus one Lua function are accepted, and CheckDelegate turns that
            // function into the Action the manager stores.
            obj.SetOnSocketCommunicateDelegate(ToLua.CheckDelegate<Action>(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetOnSocketErrorEventDelegate(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            obj.SetOnSocketErrorEventDelegate(ToLua.CheckDelegate<NetworkManagerBase.OnSocketErrorEventDelegate>(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

}
