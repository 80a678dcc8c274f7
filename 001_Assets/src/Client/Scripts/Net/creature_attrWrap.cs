/*
 * Lets Lua build NetWorkUnit.creature_attr through a no-argument New(). Register names entity_attr
 * as the base type, so Lua lookups on a creature_attr fall through to the members registered for
 * entity_attr and its bases.
 */
using System;
using LuaInterface;

public class NetWorkUnit_creature_attrWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NetWorkUnit.creature_attr), typeof(NetWorkUnit.entity_attr));
		L.RegFunction("New", _CreateNetWorkUnit_creature_attr);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNetWorkUnit_creature_attr(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				NetWorkUnit.creature_attr obj = new NetWorkUnit.creature_attr();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NetWorkUnit.creature_attr.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
