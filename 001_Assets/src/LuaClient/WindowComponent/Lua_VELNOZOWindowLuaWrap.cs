using System;
using LuaInterface;

public class Lua_VELNOZOWindowLuaWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Lua.VELNOZOWindowLua), typeof(VELNOZO.VELNOZOWidgetBase));
		L.RegFunction("SetupMonoEvent", SetupMonoEvent);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetupMonoEvent(IntPtr L)
	{
		try
		{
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

}
