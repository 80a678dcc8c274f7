/*
 * Registers a SkillInterface static library for Lua: three local wrappers check arguments and
 * forward to Framework.SkillInterface, while InitWithNetSkillList is bound to a function defined
 * in LuaCustomExport.
 */
using System;
using LuaInterface;

public class Framework_SkillInterfaceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("SkillInterface");
		L.RegFunction("InitWithNetSkillList", Lua.LuaCustomExport.GameInterface_InitWithNetSkillList);
		L.RegFunction("SetPlayerUserSkillRequest", SetPlayerUserSkillRequest);
		L.RegFunction("PlayerUseSkillSlot", PlayerUseSkillSlot);
		L.RegFunction("SetNormalAttack", SetNormalAttack);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPlayerUserSkillRequest(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua function is wrapped as a PlayerUserSkillRequest delegate and handed to
			// SkillInterface.SetPlayerUserSkillRequest.
			Framework.SkillInterface.PlayerUserSkillRequest arg0 = ToLua.CheckDelegate<Framework.SkillInterface.PlayerUserSkillRequest>(L, 1);
			Framework.SkillInterface.SetPlayerUserSkillRequest(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayerUseSkillSlot(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			int o = Framework.SkillInterface.PlayerUseSkillSlot(arg0, arg1);
			// The int result is pushed and 1 returned, so Lua receives one value.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetNormalAttack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Argument 1 must be a Lua array of numbers, converted to int[].
			int[] arg0 = ToLua.CheckNumberArray<int>(L, 1);
			Framework.SkillInterface.SetNormalAttack(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
