using System;
using LuaInterface;
using NetWorkUnit;

public class NetWorkUnit_NetworkManagerBaseWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(NetworkManagerBase), typeof(object));
        L.RegFunction("Connect", Connect);
        L.RegFunction("Disconnect", Disconnect);
        L.RegFunction("DisconnectAll", DisconnectAll);
        L.RegFunction("CreatePacket", CreatePacket);
        L.RegFunction("SendPacket", SendPacket);
        L.RegFunction("SetOnSocketCommunicateDelegate", SetOnSocketCommunicateDelegate);
        L.RegFunction("SetOnSocketErrorEventDelegate", SetOnSocketErrorEventDelegate);
        L.RegFunction("SetOnSocketTimeoutDelegate", SetOnSocketTimeoutDelegate);
        L.RegVar("ServerIP", get_ServerIP, null);
        L.RegVar("ServerPort", get_ServerPort, null);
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
            int port = (int)LuaDLL.luaL_checknumber(L, 3);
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
    static int Disconnect(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            obj.Disconnect(count > 1 ? (int)LuaDLL.luaL_checknumber(L, 2) : 0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DisconnectAll(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            obj.DisconnectAll();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CreatePacket(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            byte sysId = (byte)LuaDLL.luaL_checknumber(L, 2);
            byte msgId = (byte)LuaDLL.luaL_checknumber(L, 3);
            int index = count > 3 ? (int)LuaDLL.luaL_checknumber(L, 4) : 0;
            ToLua.PushObject(L, obj.CreatePacket(sysId, msgId, index));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SendPacket(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            NetPacket packet = (NetPacket)ToLua.CheckObject(L, 2, typeof(NetPacket));
            obj.SendPacket(packet, count > 2 ? (int)LuaDLL.luaL_checknumber(L, 3) : 0);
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

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetOnSocketTimeoutDelegate(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            obj.SetOnSocketTimeoutDelegate(ToLua.CheckDelegate<NetworkManagerBase.OnSocketTimeoutDelegate>(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_ServerIP(IntPtr L)
    {
        try
        {
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            LuaDLL.lua_pushstring(L, obj.ServerIP);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_ServerPort(IntPtr L)
    {
        try
        {
            NetworkManagerBase obj = (NetworkManagerBase)ToLua.CheckObject(L, 1, typeof(NetworkManagerBase));
            LuaDLL.lua_pushinteger(L, obj.ServerPort);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
