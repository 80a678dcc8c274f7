/*
 * Exposes the PlayerInput MonoBehaviour to Lua with two instance methods that each take a string,
 * and a read-only Instance property that returns the shared object.
 */
using System;
using LuaInterface;

public class Framework_PlayerInputWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(Framework.PlayerInput), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("SetTable", SetTable);
        L.RegFunction("FindAndBindJoyStick", FindAndBindJoyStick);
        L.RegFunction("__tostring", ToLua.op_ToString);
        // The null setter leaves Instance without a setter, so scripts can read it but not assign
        // it.
        L.RegVar("Instance", get_Instance, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetTable(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // Position 1 is the receiver, so Lua calls this with a colon, e.g.
            // PlayerInput.Instance:SetTable(name), which gives two stack values.
            Framework.PlayerInput obj = (Framework.PlayerInput)ToLua.CheckObject(L, 1, typeof(Framework.PlayerInput));
            string arg0 = ToLua.CheckString(L, 2);
            obj.SetTable(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int FindAndBindJoyStick(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            Framework.PlayerInput obj = (Framework.PlayerInput)ToLua.CheckObject(L, 1, typeof(Framework.PlayerInput));
            string arg0 = ToLua.CheckString(L, 2);
            obj.FindAndBindJoyStick(arg0);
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
            // Pushes the current instance and reports one return value.
            ToLua.Push(L, Framework.PlayerInput.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
