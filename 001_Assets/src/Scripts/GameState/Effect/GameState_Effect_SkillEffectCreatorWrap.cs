/*
 * Lua bindings that expose SkillEffectCreator's two skill effect calls as a static library table
 * in a LuaState. Each wrapper checks the exact argument count and reads the arguments by stack
 * position. It then calls the C# method and returns 0, because it pushes no result.
 */
using System;
using LuaInterface;

public class GameState_Effect_SkillEffectCreatorWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("SkillEffectCreator");
		L.RegFunction("PlaySkillActionEffectWithHitEffect", PlaySkillActionEffectWithHitEffect);
		L.RegFunction("PlaySkillActionEffect", PlaySkillActionEffect);
		L.EndStaticLibs();
	}

	/// <summary>
	/// Numbers arrive as Lua doubles, and the int casts drop any fraction, so 3.9 becomes 3. Any
	/// exception, including a wrong argument, is returned to Lua as an error through
	/// toluaL_exception.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySkillActionEffectWithHitEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 7);
			GameLogic.Creature arg0 = (GameLogic.Creature)ToLua.CheckObject(L, 1, typeof(GameLogic.Creature));
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 4);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 5);
			// The hit list must be a C# List<long>, such as one built in Lua with List_long.New
			// and Add. A plain Lua table fails CheckObject.
			System.Collections.Generic.List<long> arg5 = (System.Collections.Generic.List<long>)ToLua.CheckObject(L, 6, typeof(System.Collections.Generic.List<long>));
			Framework.EntityLookup arg6 = (Framework.EntityLookup)ToLua.CheckObject(L, 7, typeof(Framework.EntityLookup));
			GameState.Effect.SkillEffectCreator.PlaySkillActionEffectWithHitEffect(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySkillActionEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			GameLogic.Creature arg0 = (GameLogic.Creature)ToLua.CheckObject(L, 1, typeof(GameLogic.Creature));
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 4);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 5);
			Framework.EntityLookup arg5 = (Framework.EntityLookup)ToLua.CheckObject(L, 6, typeof(Framework.EntityLookup));
			GameState.Effect.SkillEffectCreator.PlaySkillActionEffect(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
