/*
 * Registers two methods of VELNOZOWindowLua, plus __tostring, for Lua through ToLua. Each wrapper
 * checks the stack, calls the method and turns any exception into a Lua error.
 */
using System;
using LuaInterface;

public class Lua_VELNOZOWindowLuaWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Lua.VELNOZOWindowLua), typeof(VELNOZO.VELNOZOWidgetBase));
		L.RegFunction("SetupMonoEvent", SetupMonoEvent);
		L.RegFunction("StartTimer", StartTimer);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetupMonoEvent(IntPtr L)
	{
		try
		{
			// Takes five slots: the window as self, then four booleans in order; nothing is
			// returned to Lua.
			ToLua.CheckArgsCount(L, 5);
			Lua.VELNOZOWindowLua obj = (Lua.VELNOZOWindowLua)ToLua.CheckObject(L, 1, typeof(Lua.VELNOZOWindowLua));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
			bool arg3 = LuaDLL.luaL_checkboolean(L, 5);
			obj.SetupMonoEvent(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartTimer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			Lua.VELNOZOWindowLua obj = (Lua.VELNOZOWindowLua)ToLua.CheckObject(L, 1, typeof(Lua.VELNOZOWindowLua));
			// The second and third arguments are read as numbers and narrowed to float and uint;
			// the timer id comes back as one number.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			uint arg1 = (uint)LuaDLL.luaL_checknumber(L, 3);
			Common.TimerComponent.TimeDelegate arg2 = ToLua.CheckDelegate<Common.TimerComponent.TimeDelegate>(L, 4);
			uint o = obj.StartTimer(arg0, arg1, arg2);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
