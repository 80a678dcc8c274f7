/*
 * Exposes Creature to Lua as a subclass of SceneObject, with the method CommandServerSkill, string
 * conversion and a read-only IsCulled. Each callback reads its arguments off the Lua stack, calls
 * the creature and pushes one result.
 */
using System;
using LuaInterface;

public class GameLogic_CreatureWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GameLogic.Creature), typeof(GameLogic.SceneObject));
		L.RegFunction("CommandServerSkill", CommandServerSkill);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// A null setter leaves IsCulled read-only from Lua.
		L.RegVar("IsCulled", get_IsCulled, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommandServerSkill(IntPtr L)
	{
		try
		{
			// Exactly eight stack values are required: the creature, then seven arguments; stack
			// slot 4 is read as a 64-bit integer and the other numbers are cast down.
			ToLua.CheckArgsCount(L, 8);
			GameLogic.Creature obj = (GameLogic.Creature)ToLua.CheckObject(L, 1, typeof(GameLogic.Creature));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			long arg2 = LuaDLL.tolua_checkint64(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 6);
			float arg5 = (float)LuaDLL.luaL_checknumber(L, 7);
			byte arg6 = (byte)LuaDLL.luaL_checknumber(L, 8);
			bool o = obj.CommandServerSkill(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Any C# exception is turned into a Lua error instead of escaping into native code.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsCulled(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.Creature obj = (GameLogic.Creature)o;
			bool ret = obj.IsCulled;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// A nil or wrong-typed self reports an attempt to index IsCulled on nil.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsCulled on a nil value");
		}
	}
}
