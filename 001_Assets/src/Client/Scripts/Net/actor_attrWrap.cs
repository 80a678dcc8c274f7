/*
 * Lets Lua build NetWorkUnit.actor_attr through New() with no arguments. Register names
 * creature_attr as the base type, so members registered for creature_attr and its own bases are
 * reachable on actor_attr objects from Lua.
 */
using System;
using LuaInterface;

public class NetWorkUnit_actor_attrWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NetWorkUnit.actor_attr), typeof(NetWorkUnit.creature_attr));
		L.RegFunction("New", _CreateNetWorkUnit_actor_attr);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNetWorkUnit_actor_attr(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				NetWorkUnit.actor_attr obj = new NetWorkUnit.actor_attr();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NetWorkUnit.actor_attr.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
