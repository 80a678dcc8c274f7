/*
 * Lua binding for List<long> under the name List_long. Lua uses it to build the id lists that
 * calls such as PlaySkillActionEffectWithHitEffect take.
 */
using System;
using LuaInterface;

public class System_Collections_Generic_List_longWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(System.Collections.Generic.List<long>), typeof(System.Object), "List_long");
		L.RegFunction("Add", Add);
		L.RegFunction("New", _CreateSystem_Collections_Generic_List_long);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// New accepts no arguments and pushes an empty list; any argument raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSystem_Collections_Generic_List_long(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				System.Collections.Generic.List<long> obj = new System.Collections.Generic.List<long>();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: System.Collections.Generic.List<long>.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(IntPtr L)
	{
		try
		{
			// Expects exactly the list, then the value.
			ToLua.CheckArgsCount(L, 2);
			System.Collections.Generic.List<long> obj = (System.Collections.Generic.List<long>)ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<long>));
			// Read as a 64-bit integer rather than a double, so large ids keep all their digits.
			long arg0 = LuaDLL.tolua_checkint64(L, 2);
			obj.Add(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
