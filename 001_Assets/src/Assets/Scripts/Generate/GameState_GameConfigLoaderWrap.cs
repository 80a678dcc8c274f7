/*
 * Lets Lua build a GameConfigLoader with New and run the static PreloadGameConfig. Each wrapper
 * turns a C# exception into a Lua error instead of letting it cross the native callback.
 */
using System ;
using UnityEngine ;
using LuaInterface ;

public class GameState_GameConfigLoaderWrap
{
    public GameState_GameConfigLoaderWrap()
    {
    }

    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameState.GameConfigLoader), typeof(System.Object));
        L.RegFunction("PreloadGameConfig", PreloadGameConfig);
        L.RegFunction("New", _CreateGameState_GameConfigLoader);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    /// <summary>
    /// The attribute lets native Lua code call this static method on ahead-of-time compiled
    /// platforms.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateGameState_GameConfigLoader(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // Only the parameterless constructor is bound, so New with any argument raises an
            // error.
            if (count == 0)
            {
                GameState.GameConfigLoader obj = new GameState.GameConfigLoader();
                ToLua.PushObject(L, obj);
                return 1;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GameState.GameConfigLoader.New");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PreloadGameConfig(IntPtr L)
    {
        try
        {
            // No arguments are accepted and nothing is pushed back, hence the return of 0.
            ToLua.CheckArgsCount(L, 0);
            GameState.GameConfigLoader.PreloadGameConfig();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
