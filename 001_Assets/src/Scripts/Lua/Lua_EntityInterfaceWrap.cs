/*
 * Lua bindings that expose EntityInterface's calls as a static library table named
 * EntityInterface. They cover setting the player avatar and its attributes, looking up players,
 * monsters and pets by number, and reading a creature's position or an int attribute. They also
 * start and stop AI and normal attacks and set a monster cull rule. Each wrapper reads its
 * arguments by stack position, calls the static C# method, pushes any result and returns how many
 * values it pushed. Any exception is handed back to Lua as an error through toluaL_exception.
 */
using System;
using LuaInterface;

public class Lua_EntityInterfaceWrap
{
    /// <summary>
    /// Must run on a LuaState before scripts call EntityInterface functions. Each name registered
    /// here is the key Lua uses, and each matches its C# method name.
    /// </summary>
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("EntityInterface");
        L.RegFunction("SetPlayerAvatarAttr", SetPlayerAvatarAttr);
        L.RegFunction("SetPlayerAvatar", SetPlayerAvatar);
        L.RegFunction("GetPlayerAvatar", GetPlayerAvatar);
        L.RegFunction("GetOtherPlayer", GetOtherPlayer);
        L.RegFunction("GetMonster", GetMonster);
        L.RegFunction("GetOtherPet", GetOtherPet);
        L.RegFunction("GetPlayerPet", GetPlayerPet);
        L.RegFunction("Creature_GetPosition3D", Creature_GetPosition3D);
        L.RegFunction("PlayerAvatar_StartAIModule", PlayerAvatar_StartAIModule);
        L.RegFunction("PlayerAvatar_StopAIModule", PlayerAvatar_StopAIModule);
        L.RegFunction("PlayerAvatar_StartNormalAttack", PlayerAvatar_StartNormalAttack);
        L.RegFunction("PlayerAvatar_StopNormalAttack", PlayerAvatar_StopNormalAttack);
        L.RegFunction("Creature_StartAI", Creature_StartAI);
        L.RegFunction("Creature_GetAttrInt", Creature_GetAttrInt);
        L.RegFunction("EntityCullManager_SetMonsterCullRule", EntityCullManager_SetMonsterCullRule);
        L.EndStaticLibs();
    }

    /// <summary>
    /// MonoPInvokeCallback marks each wrapper as a native callback, which AOT builds need so that
    /// Lua can call into C#.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetPlayerAvatarAttr(IntPtr L)
    {
        try
        {
            // Takes exactly one argument, a C# actor_attr object; a Lua table or any other type
            // fails the check.
            ToLua.CheckArgsCount(L, 1);
            NetWorkUnit.actor_attr arg0 = (NetWorkUnit.actor_attr)ToLua.CheckObject(L, 1, typeof(NetWorkUnit.actor_attr));
            Lua.EntityInterface.SetPlayerAvatarAttr(arg0);
            // Returns 0 because nothing is pushed back to Lua.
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
            // Takes the PlayerAvatar object itself, not an id as the getters below do.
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
            // The id arrives as a Lua double, and the int cast drops any fraction, so 7.9 looks up
            // id 7.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.PlayerAvatar o = Lua.EntityInterface.GetPlayerAvatar(arg0);
            // Pushes the returned avatar and reports one result.
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetOtherPlayer(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Same shape as GetPlayerAvatar: one numeric id in, the matching OtherPlayer out.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.OtherPlayer o = Lua.EntityInterface.GetOtherPlayer(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetMonster(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Same shape again: one numeric id in, the matching Monster out.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.Monster o = Lua.EntityInterface.GetMonster(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetOtherPet(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // One numeric id in, the matching OtherPet out.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.OtherPet o = Lua.EntityInterface.GetOtherPet(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetPlayerPet(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // One numeric id in, the matching PlayerPet out.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            GameLogic.PlayerPet o = Lua.EntityInterface.GetPlayerPet(arg0);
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
            // The position is a Vector3 struct, pushed by value through its own ToLua.Push
            // overload.
            UnityEngine.Vector3 o = Lua.EntityInterface.Creature_GetPosition3D(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatar_StartAIModule(IntPtr L)
    {
        try
        {
            // The overload is chosen by argument count. Three arguments call the three-parameter
            // form, four add a trailing string, and any other count raises a Lua error.
            int count = LuaDLL.lua_gettop(L);

            if (count == 3)
            {
                int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
                string arg1 = ToLua.CheckString(L, 2);
                bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
                Lua.EntityInterface.PlayerAvatar_StartAIModule(arg0, arg1, arg2);
                return 0;
            }
            else if (count == 4)
            {
                // Example: a call with four arguments, such as 5, a name, true and a second
                // string, lands here. The first three are read as in the three-argument branch.
                int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
                string arg1 = ToLua.CheckString(L, 2);
                bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
                string arg3 = ToLua.CheckString(L, 4);
                Lua.EntityInterface.PlayerAvatar_StartAIModule(arg0, arg1, arg2, arg3);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: Lua.EntityInterface.PlayerAvatar_StartAIModule");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatar_StopAIModule(IntPtr L)
    {
        try
        {
            // Takes no arguments; passing any raises a Lua error from the count check.
            ToLua.CheckArgsCount(L, 0);
            Lua.EntityInterface.PlayerAvatar_StopAIModule();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatar_StartNormalAttack(IntPtr L)
    {
        try
        {
            // Uses the same zero-argument shape for starting and stopping normal attacks.
            ToLua.CheckArgsCount(L, 0);
            Lua.EntityInterface.PlayerAvatar_StartNormalAttack();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayerAvatar_StopNormalAttack(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            Lua.EntityInterface.PlayerAvatar_StopNormalAttack();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Creature_StartAI(IntPtr L)
    {
        try
        {
            // Reads a numeric id, a string and a number, and returns the C# bool to Lua.
            ToLua.CheckArgsCount(L, 3);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            string arg1 = ToLua.CheckString(L, 2);
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            bool o = Lua.EntityInterface.Creature_StartAI(arg0, arg1, arg2);
            // Pushed with lua_pushboolean, so Lua gets true or false, and the wrapper returns 1
            // for that one value.
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int EntityCullManager_SetMonsterCullRule(IntPtr L)
    {
        try
        {
            // Takes five arguments in order: a string, a boolean, two numbers cast to int, and a
            // string.
            ToLua.CheckArgsCount(L, 5);
            string arg0 = ToLua.CheckString(L, 1);
            bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
            int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
            int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
            string arg4 = ToLua.CheckString(L, 5);
            Lua.EntityInterface.EntityCullManager_SetMonsterCullRule(arg0, arg1, arg2, arg3, arg4);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Creature_GetAttrInt(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
            int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
            // Both the id and the attribute key are truncated to int, and the int result is pushed
            // as a Lua integer.
            int o = Lua.EntityInterface.Creature_GetAttrInt(arg0, arg1);
            LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
