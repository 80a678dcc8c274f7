/*
 * Registers Framework.EntityLookup with Lua as a class whose base is Scheduler, adding only
 * equality and string conversion.
 */
using System;
using Common;
using LuaInterface;

public class Framework_EntityLookupWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Framework.EntityLookup), typeof(Scheduler), null);
		L.RegFunction("__eq", new LuaCSFunction(Framework_EntityLookupWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == makes a destroyed object equal null; an operand that is not a
			// UnityEngine.Object fails the cast and becomes a Lua error.
			bool value = obj == obj2;
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
