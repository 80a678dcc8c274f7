/*
 * Exposes NetWorkProtocolParser to Lua as a class. Lua gets the shared singleton through Instance,
 * then calls Load and Init on it with colon syntax, because each wrapper reads the object from the
 * first stack slot. Each wrapper here turns a thrown exception into a Lua error rather than
 * letting it cross back into native code.
 */
using System;
using LuaInterface;
using NetWorkUnit;
using UnityCommon;

public class NetWorkUnit_NetWorkProtocolParserWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(NetWorkProtocolParser), typeof(object));
        L.RegFunction("Instance", Instance);
        L.RegFunction("Load", Load);
        L.RegFunction("Init", Init);
        // SendNetPacket is registered as is, so it must match the LuaCSFunction signature and read
        // its own arguments from the Lua stack.
        L.RegFunction("SendNetPacket", NetWorkProtocolParser.SendNetPacket);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Instance(IntPtr L)
    {
        try
        {
            ToLua.PushObject(L, Singleton<NetWorkProtocolParser>.Instance());
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Load(IntPtr L)
    {
        try
        {
            // Exactly two stack slots, the parser object and the path string; CheckArgsCount
            // raises a Lua error otherwise.
            ToLua.CheckArgsCount(L, 2);
            NetWorkProtocolParser obj = (NetWorkProtocolParser)ToLua.CheckObject(L, 1, typeof(NetWorkProtocolParser));
            obj.Load(ToLua.CheckString(L, 2));
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkProtocolParser obj = (NetWorkProtocolParser)ToLua.CheckObject(L, 1, typeof(NetWorkProtocolParser));
            obj.Init();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

}
