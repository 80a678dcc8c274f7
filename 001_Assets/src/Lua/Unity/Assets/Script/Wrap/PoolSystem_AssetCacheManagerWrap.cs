/*
 * Exposes PoolSystem.AssetCacheManager to Lua through the ToLua bridge. Register fills the class
 * table: static methods become functions, instance fields and the static Instance become get/set
 * pairs, and Lua equality and tostring are routed to Unity and ToLua helpers. Each callback reads
 * its arguments from the Lua stack by position, calls the C# member and pushes any result. It
 * returns the number of values pushed, and C# exceptions are turned into Lua errors rather than
 * crossing the native boundary.
 */
using System;
using LuaInterface;

public class PoolSystem_AssetCacheManagerWrap
{
	/// <summary>
	/// Passing MonoBehaviour as the base type links the Lua class to its parent's bindings. Every
	/// Reg call must sit between BeginClass and EndClass so it lands in this class's table.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(PoolSystem.AssetCacheManager), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("IsStatic", IsStatic);
		L.RegFunction("Clear", Clear);
		L.RegFunction("SetCachedAssetGroup", SetCachedAssetGroup);
		// Lua's == on two such objects goes through UnityEngine.Object's overloaded operator
		// instead of plain reference identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// These members are read through an object, as in
		// AssetCacheManager.Instance.LoadHit_Scene_Threshold, so each getter and setter finds its
		// target in stack slot 1.
		L.RegVar("LoadHit_Scene_Threshold", get_LoadHit_Scene_Threshold, set_LoadHit_Scene_Threshold);
		L.RegVar("LoadHit_Scene_WaitTime", get_LoadHit_Scene_WaitTime, set_LoadHit_Scene_WaitTime);
		L.RegVar("LoadHit_Loading_Threshold", get_LoadHit_Loading_Threshold, set_LoadHit_Loading_Threshold);
		L.RegVar("LoadHit_Loading_WaitTime", get_LoadHit_Loading_WaitTime, set_LoadHit_Loading_WaitTime);
		L.RegVar("LoadHit_Loading_Timeout", get_LoadHit_Loading_Timeout, set_LoadHit_Loading_Timeout);
		L.RegVar("DownloadHit_Scene_Threshold", get_DownloadHit_Scene_Threshold, set_DownloadHit_Scene_Threshold);
		L.RegVar("DownloadHit_Scene_WaitTime", get_DownloadHit_Scene_WaitTime, set_DownloadHit_Scene_WaitTime);
		L.RegVar("DownloadHit_Loading_Threshold", get_DownloadHit_Loading_Threshold, set_DownloadHit_Loading_Threshold);
		L.RegVar("DownloadHit_Loading_WaitTime", get_DownloadHit_Loading_WaitTime, set_DownloadHit_Loading_WaitTime);
		L.RegVar("DownloadHit_Loading_Timeout", get_DownloadHit_Loading_Timeout, set_DownloadHit_Loading_Timeout);
		// Instance is static, so its getter reads nothing from the stack, and its setter takes the
		// value from slot 2.
		L.RegVar("Instance", get_Instance, set_Instance);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets the native Lua runtime call this static method through a LuaCSFunction
	/// pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsStatic(IntPtr L)
	{
		try
		{
			// Any count other than exactly one argument raises a Lua error before the string is
			// read.
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			bool o = PoolSystem.AssetCacheManager.IsStatic(arg0);
			// Returning 1 tells Lua that one value, the boolean, was pushed as the call's result.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// toluaL_exception converts the C# exception into a Lua error, so Lua code sees a
			// normal error and not a native crash.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		try
		{
			// Clear is overloaded by argument count. Clear(true) becomes Clear(true, false), and
			// Clear(true, true) passes both flags through.
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
				PoolSystem.AssetCacheManager.Clear(arg0, false);
				return 0;
			}
			else if (count == 2)
			{
				bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
				bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
				PoolSystem.AssetCacheManager.Clear(arg0, arg1);
				return 0;
			}
			// Any other count, including zero or three arguments, ends here with an error naming
			// the method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: PoolSystem.AssetCacheManager.Clear");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCachedAssetGroup(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			// The casts drop the fraction of the Lua numbers. A first argument of 2.9 arrives as
			// 2, and the second is narrowed from double to float.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			PoolSystem.AssetCacheManager.SetCachedAssetGroup(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check, so a value that is not a Unity object fails at the
			// cast. The InvalidCastException is caught below. A nil argument becomes null, which
			// the cast accepts.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's == operator is used, so a destroyed object and null compare equal here.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoadHit_Scene_Threshold(IntPtr L)
	{
		// o is declared outside the try so the catch block can pass whatever was read from slot 1,
		// possibly null, along with the nil-index message.
		object o = null;

		try
		{
			// Slot 1 holds the object being indexed. If it is nil, reading the field throws a
			// NullReferenceException, which the catch reports.
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			int ret = obj.LoadHit_Scene_Threshold;
			// Integer fields are pushed with lua_pushinteger, and float fields with
			// lua_pushnumber.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Scene_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoadHit_Scene_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float ret = obj.LoadHit_Scene_WaitTime;
			// The float is widened to a Lua number, so Lua may see a value like 0.1 as
			// 0.100000001490116.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Scene_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoadHit_Loading_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			int ret = obj.LoadHit_Loading_Threshold;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoadHit_Loading_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float ret = obj.LoadHit_Loading_WaitTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoadHit_Loading_Timeout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Same pattern as the other float getters, with a different field.
			float ret = obj.LoadHit_Loading_Timeout;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_Timeout on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadHit_Scene_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Same pattern as the other integer getters; the Download fields mirror the Load ones
			// field by field.
			int ret = obj.DownloadHit_Scene_Threshold;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Scene_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadHit_Scene_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float ret = obj.DownloadHit_Scene_WaitTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Scene_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadHit_Loading_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			int ret = obj.DownloadHit_Loading_Threshold;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadHit_Loading_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float ret = obj.DownloadHit_Loading_WaitTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DownloadHit_Loading_Timeout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// The last instance getter follows the same read-then-push steps.
			float ret = obj.DownloadHit_Loading_Timeout;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_Timeout on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// No arguments are read, so calling this with any stack contents pushes the current
			// static value.
			ToLua.Push(L, PoolSystem.AssetCacheManager.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoadHit_Scene_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			// For setters, slot 1 is the target object and slot 2 the new value. A nil target
			// throws on assignment and is caught below.
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// luaL_checknumber raises an error for a non-numeric value. The int cast truncates, so
			// 3.7 stores 3 and -3.7 stores -3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.LoadHit_Scene_Threshold = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Scene_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoadHit_Scene_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Narrowing to float loses precision past about seven significant digits.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.LoadHit_Scene_WaitTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Scene_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoadHit_Loading_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Truncation applies as in the other integer setters, so 10.5 is stored as 10.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.LoadHit_Loading_Threshold = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoadHit_Loading_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.LoadHit_Loading_WaitTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoadHit_Loading_Timeout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// As with the other float setters, the double from Lua is narrowed before it is
			// stored.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.LoadHit_Loading_Timeout = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LoadHit_Loading_Timeout on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownloadHit_Scene_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// The value is truncated as in the other integer setters.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.DownloadHit_Scene_Threshold = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Scene_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownloadHit_Scene_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Stored after narrowing from double to float.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.DownloadHit_Scene_WaitTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Scene_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownloadHit_Loading_Threshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// Same truncation rule as the other integer setters.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.DownloadHit_Loading_Threshold = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_Threshold on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownloadHit_Loading_WaitTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.DownloadHit_Loading_WaitTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_WaitTime on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DownloadHit_Loading_Timeout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			PoolSystem.AssetCacheManager obj = (PoolSystem.AssetCacheManager)o;
			// The final instance setter narrows its value to float like the others.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.DownloadHit_Loading_Timeout = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DownloadHit_Loading_Timeout on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		try
		{
			// Slot 1 is not read. CheckObject requires slot 2 to hold an AssetCacheManager and
			// raises an error otherwise.
			PoolSystem.AssetCacheManager arg0 = ToLua.CheckObject<PoolSystem.AssetCacheManager>(L, 2);
			// This replaces the static Instance that get_Instance returns and that Lua code
			// indexes for the field accessors above.
			PoolSystem.AssetCacheManager.Instance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
