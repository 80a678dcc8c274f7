/*
 * Registers a PetInterface library in Lua whose two functions forward to Framework.PetInterface,
 * checking and converting each stack argument first.
 */
using System;
using LuaInterface;

public class Framework_PetInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("PetInterface");
        L.RegFunction("RegisterBattlePlayerPet", RegisterBattlePlayerPet);
        L.RegFunction("StartAI", StartAI);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RegisterBattlePlayerPet(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            // Argument 1 must be a PlayerPet object; other types are rejected by CheckObject.
            GameLogic.PlayerPet arg0 = (GameLogic.PlayerPet)ToLua.CheckObject(L, 1, typeof(GameLogic.PlayerPet));
            // The cast truncates the number, so 3.9 from Lua arrives as 3.
            int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
            bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
            Framework.PetInterface.RegisterBattlePlayerPet(arg0, arg1, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int StartAI(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // One argument calls StartAI(string) and two call StartAI(string, int); any other
            // count is an error.
            if (count == 1)
            {
                string arg0 = ToLua.CheckString(L, 1);
                Framework.PetInterface.StartAI(arg0);
                return 0;
            }
            else if (count == 2)
            {
                string arg0 = ToLua.CheckString(L, 1);
                int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
                Framework.PetInterface.StartAI(arg0, arg1);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.PetInterface.StartAI");
            }
        }
        catch (Exception e)
        {
            // Exceptions from either overload are turned into Lua errors.
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
