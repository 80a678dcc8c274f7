/*
 * Exposes the GameModeManager MonoBehaviour to Lua through a read-only Instance property and three
 * instance methods. One of these methods hands back a BehaviorTreeProxy that scripts can drive
 * through its own wrapper.
 */
using System;
using LuaInterface;

public class GameState_GameModeManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameState.GameModeManager), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("StartLuaApplication", StartLuaApplication);
        L.RegFunction("SetupBehavior", SetupBehavior);
        L.RegFunction("EnableBehavior", EnableBehavior);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // With no setter, Instance can only be read from Lua.
        L.RegVar("Instance", get_Instance, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int StartLuaApplication(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Only the receiver is on the stack, so the method is called with a colon.
            GameState.GameModeManager obj = (GameState.GameModeManager)ToLua.CheckObject(L, 1, typeof(GameState.GameModeManager));
            obj.StartLuaApplication();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetupBehavior(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            GameState.GameModeManager obj = (GameState.GameModeManager)ToLua.CheckObject(L, 1, typeof(GameState.GameModeManager));
            // The number is truncated before it reaches SetupBehavior, so 2.8 becomes 2.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
            GameLogic.BehaviorTreeProxy o = obj.SetupBehavior(arg0);
            // Returns the proxy to Lua as one value, so scripts can call SetCurrentBehavior on it.
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int EnableBehavior(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            GameState.GameModeManager obj = (GameState.GameModeManager)ToLua.CheckObject(L, 1, typeof(GameState.GameModeManager));
            obj.EnableBehavior();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        try
        {
            // Pushes the shared manager as the property's single value.
            ToLua.Push(L, GameState.GameModeManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
