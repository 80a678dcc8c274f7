/*
 * Exposes BehaviorTreeProxy, a BehaviorTree subclass, to Lua with a SetCurrentBehavior method that
 * takes a name and returns a boolean.
 */
using System;
using LuaInterface;

public class GameLogic_BehaviorTreeProxyWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameLogic.BehaviorTreeProxy), typeof(BehaviorDesigner.Runtime.BehaviorTree));
        L.RegFunction("SetCurrentBehavior", SetCurrentBehavior);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCurrentBehavior(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            GameLogic.BehaviorTreeProxy obj = (GameLogic.BehaviorTreeProxy)ToLua.CheckObject(L, 1, typeof(GameLogic.BehaviorTreeProxy));
            string arg0 = ToLua.CheckString(L, 2);
            // The boolean from SetCurrentBehavior is pushed back as the single Lua return value.
            bool o = obj.SetCurrentBehavior(arg0);
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
