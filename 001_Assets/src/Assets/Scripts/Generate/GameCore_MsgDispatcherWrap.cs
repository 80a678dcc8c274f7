/*
 * Gives Lua a MsgDispatcher library for subscribing handlers to global events and for sending
 * messages with any number of extra arguments.
 */
using System;
using LuaInterface;

public class GameCore_MsgDispatcherWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("MsgDispatcher");
        L.RegFunction("AddEventListener", AddEventListener);
        L.RegFunction("SendMessage", SendMessage);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddEventListener(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // The event type is read as an enum object rather than as a plain number.
            GameCore.GlobalEventType arg0 = (GameCore.GlobalEventType)ToLua.CheckObject(L, 1, typeof(GameCore.GlobalEventType));
            // The Lua function at position 2 is wrapped as an EventHandler delegate.
            GameCore.MsgDispatcher.EventHandler arg1 = ToLua.CheckDelegate<GameCore.MsgDispatcher.EventHandler>(L, 2);
            GameCore.MsgDispatcher.AddEventListener(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SendMessage(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            GameCore.GlobalEventType arg0 = (GameCore.GlobalEventType)ToLua.CheckObject(L, 1, typeof(GameCore.GlobalEventType));
            // Everything after the event type is packed into the params array. For example,
            // SendMessage(evt, a, b) gives count 3, and 2 values are collected starting at index
            // 2.
            object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
            GameCore.MsgDispatcher.SendMessage(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

}
