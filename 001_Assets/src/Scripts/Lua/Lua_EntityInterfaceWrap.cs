using System;
using LuaInterface;

public class Lua_EntityInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("EntityInterface");
        L.RegFunction("SetPlayerAvatarAttr", SetPlayerAvatarAttr);
        L.RegFunction("SetPlayerAvatar", SetPlayerAvatar);
        L.RegFunction("GetPlayerAvatar", GetPlayerAvatar);
        L.RegFunction("Creature_GetPosition3D", Creature_GetPosition3D);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetPlayerAvatarAttr(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            NetWorkUnit.actor_attr arg0 = (NetWorkUnit.actor_attr)ToLua.CheckObject(L, 1, typeof(NetWorkUnit.actor_attr));
            Lua.EntityInterface.SetPlayerAvatarAttr(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetPlayerAvatar(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            GameLogic.PlayerAvatar arg0 = (GameLogic.PlayerAvatar)ToLua.CheckObject(L, 1, typeof(GameLogic.PlayerAvatar));
            Lua.EntityInterface.SetPlayerAvatar(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetPlayerAvatar(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.PlayerAvatar o = Lua.EntityInterface.GetPlayerAvatar(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Creature_GetPosition3D(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            UnityEngine.Vector3 o = Lua.EntityInterface.Creature_GetPosition3D(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
