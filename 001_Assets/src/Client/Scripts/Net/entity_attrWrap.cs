/*
 * Exposes NetWorkUnit.entity_attr to Lua with a no-argument New() constructor and a guid property.
 * Register chains the class to EntityAttribute, so that type's registered members are also
 * reachable.
 */
using System;
using LuaInterface;

public class NetWorkUnit_entity_attrWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NetWorkUnit.entity_attr), typeof(NetWorkUnit.EntityAttribute));
		L.RegFunction("New", _CreateNetWorkUnit_entity_attr);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Passing null as the setter leaves guid read-only from Lua.
		L.RegVar("guid", get_guid, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNetWorkUnit_entity_attr(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				NetWorkUnit.entity_attr obj = new NetWorkUnit.entity_attr();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NetWorkUnit.entity_attr.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_guid(IntPtr L)
	{
		// o is declared outside the try so the catch can hand it to toluaL_exception along with
		// the nil-index message. That happens, for example, when guid is read on a nil object.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			NetWorkUnit.entity_attr obj = (NetWorkUnit.entity_attr)o;
			System.String ret = obj.guid;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index guid on a nil value");
		}
	}
}
