using System;
using LuaInterface;

public class Framework_PlayerInputWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(Framework.PlayerInput), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("SetParams", SetParams);
        L.RegFunction("SetTable", SetTable);
        L.RegFunction("FindAndBindJoyStick", FindAndBindJoyStick);
        L.RegFunction("UnBindJoyStick", UnBindJoyStick);
        L.RegFunction("SetTOUCHMASK", SetTOUCHMASK);
        L.RegFunction("AddTouchFilter", AddTouchFilter);
        L.RegFunction("PlayerAvatarControl_OnTouchStart", PlayerAvatarControl_OnTouchStart);
        L.RegFunction("PlayerAvatarControl_OnTouchUp", PlayerAvatarControl_OnTouchUp);
        L.RegFunction("PlayerAvatarControl_OnTouchDown", PlayerAvatarControl_OnTouchDown);
        L.RegFunction("PlayerAvatarControl_OnDoubleTap", PlayerAvatarControl_OnDoubleTap);
        L.RegFunction("PlayerAvatarControl_OnJoystickMoveStart", PlayerAvatarControl_OnJoystickMoveStart);
        L.RegFunction("PlayerAvatarControl_OnJoystickMove", PlayerAvatarControl_OnJoystickMove);
        L.RegFunction("PlayerAvatarControl_OnJoystickMoveEnd", PlayerAvatarControl_OnJoystickMoveEnd);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("Instance", get_Instance, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetParams(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 4);
            Framework.PlayerInput obj = (Framework.PlayerInput)ToLua.CheckObject(L, 1, typeof(Framework.PlayerInput));
            float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
            int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
            float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
            obj.SetParams(arg0, arg1, arg2);
            return 0;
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
    static int UnBindJoyStick(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            Framework.PlayerInput obj = (Framework.PlayerInput)ToLua.CheckObject(L, 1, typeof(Framework.PlayerInput));
            obj.UnBindJoyStick();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetTOUCHMASK(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            Framework.PlayerInput.SetTOUCHMASK(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddTouchFilter(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
            Framework.PlayerInput.AddTouchFilter(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnTouchStart(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            Framework.PlayerInput.PlayerAvatarControl_OnTouchStart();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnTouchUp(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 4);
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 1);
            UnityEngine.GameObject arg1 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            bool arg3 = LuaDLL.luaL_checkboolean(L, 4);
            Framework.PlayerInput.PlayerAvatarControl_OnTouchUp(arg0, arg1, arg2, arg3);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnTouchDown(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 4);
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 1);
            UnityEngine.GameObject arg1 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            bool arg3 = LuaDLL.luaL_checkboolean(L, 4);
            Framework.PlayerInput.PlayerAvatarControl_OnTouchDown(arg0, arg1, arg2, arg3);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnDoubleTap(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
            UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 2);
            Framework.PlayerInput.PlayerAvatarControl_OnDoubleTap(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnJoystickMoveStart(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            Framework.PlayerInput.PlayerAvatarControl_OnJoystickMoveStart();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnJoystickMove(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 1);
            Framework.PlayerInput.PlayerAvatarControl_OnJoystickMove(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatarControl_OnJoystickMoveEnd(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            Framework.PlayerInput.PlayerAvatarControl_OnJoystickMoveEnd();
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
            ToLua.Push(L, Framework.PlayerInput.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
