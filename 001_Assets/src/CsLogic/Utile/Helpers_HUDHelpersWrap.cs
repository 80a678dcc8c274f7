/*
 * Registers a Lua static library HUDHelpers with one function that checks its Lua arguments and
 * forwards them to HUDHelpers.SimpleFloatTextEntity.
 */
using System;
using LuaInterface;

public class Helpers_HUDHelpersWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("HUDHelpers");
		L.RegFunction("SimpleFloatTextEntity", SimpleFloatTextEntity);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SimpleFloatTextEntity(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			GameLogic.Creature arg1 = (GameLogic.Creature)ToLua.CheckObject(L, 2, typeof(GameLogic.Creature));
			string arg2 = ToLua.CheckString(L, 3);
			UnityEngine.Vector3 arg3 = ToLua.ToVector3(L, 4);
			// The fifth argument is optional: with four or fewer arguments on the stack, 0 is
			// passed.
			int arg4 = count >= 5 ? (int)LuaDLL.luaL_checknumber(L, 5) : 0;
			Helpers.HUDHelpers.SimpleFloatTextEntity(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
