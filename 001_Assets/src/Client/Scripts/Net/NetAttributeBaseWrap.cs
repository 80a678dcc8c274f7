/*
 * Exposes NetWorkUnit.NetAttributeBase to Lua through ToLua. Register declares the class and binds
 * each Lua-visible name to a static callback defined here. Each callback reads its arguments from
 * the Lua stack, with the instance in slot 1 and an integer index in slot 2, and calls the
 * matching C# method. It then pushes any result and returns the number of values it pushed.
 * Getters take only the instance and index, while setters add a value and optionally a boolean.
 * Exceptions raised while reading arguments or calling through are caught and reported as Lua
 * errors.
 */
using System;
using LuaInterface;

public class NetWorkUnit_NetAttributeBaseWrap
{
	public static void Register(LuaState L)
	{
		// With System.Object as the base, Lua sees no inherited members beyond those registered
		// here, and every RegFunction has to sit between BeginClass and EndClass.
		L.BeginClass(typeof(NetWorkUnit.NetAttributeBase), typeof(System.Object));
		L.RegFunction("GetInt", GetInt);
		L.RegFunction("SetInt", SetInt);
		L.RegFunction("GetByte", GetByte);
		L.RegFunction("SetByte", SetByte);
		L.RegFunction("GetUInt", GetUInt);
		L.RegFunction("SetUInt", SetUInt);
		L.RegFunction("GetLong", GetLong);
		L.RegFunction("SetLong", SetLong);
		L.RegFunction("GetULong", GetULong);
		L.RegFunction("SetULong", SetULong);
		L.RegFunction("GetString", GetString);
		L.RegFunction("SetString", SetString);
		L.RegFunction("GetFloat", GetFloat);
		L.RegFunction("SetFloat", SetFloat);
		// Only getters are registered for the Guard variants, so Lua has no matching SetXGuard to
		// write through them.
		L.RegFunction("GetUIntGuard", GetUIntGuard);
		L.RegFunction("GetLongGuard", GetLongGuard);
		L.RegFunction("GetULongGuard", GetULongGuard);
		// Lua scripts create instances by calling New(), which accepts no arguments.
		L.RegFunction("New", _CreateNetWorkUnit_NetAttributeBase);
		// __tostring lets Lua's tostring() and print() show the object through the library's
		// string conversion.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static callback so it can be handed to native Lua as a
	/// function pointer on ahead-of-time compiled platforms. Every callback below carries it for
	/// the same reason.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNetWorkUnit_NetAttributeBase(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments on the stack, so a call such as New(5)
			// gives a count of 1 and takes the error branch.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				NetWorkUnit.NetAttributeBase obj = new NetWorkUnit.NetAttributeBase();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Raises a Lua error that names the constructor, so the script can see which call
				// received bad arguments.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NetWorkUnit.NetAttributeBase.New");
			}
		}
		catch (Exception e)
		{
			// Catching here stops a C# exception from unwinding through native Lua frames;
			// toluaL_exception reports it to the script as a Lua error instead.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInt(IntPtr L)
	{
		try
		{
			// CheckArgsCount accepts exactly two stack values, so a getter has to be called with
			// colon syntax, obj:GetInt(i), which puts the instance in slot 1.
			ToLua.CheckArgsCount(L, 2);
			// CheckObject fails when slot 1 is not a NetAttributeBase. This happens, for example,
			// when a dot call puts the index in slot 1.
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			// Lua numbers arrive as doubles and the cast truncates toward zero, so an index of 2.9
			// becomes 2. Every callback below converts its index the same way.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 o = obj.GetInt(arg0);
			// Int32 results are pushed with lua_pushinteger, while the Byte, UInt32 and Single
			// getters below use lua_pushnumber.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetInt(IntPtr L)
	{
		try
		{
			// The stack count selects the overload. A count of 3 means instance, index and value,
			// and 4 adds a boolean. For example, obj:SetInt(5, 10, true) gives a count of 4.
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				obj.SetInt(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				// The fourth value is read as a boolean and passed as SetInt's extra argument; the
				// three-value branch calls the two-argument overload instead.
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetInt(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				// Any count other than 3 or 4 reaches this error, for example obj:SetInt(1) with a
				// count of 2. Every setter below follows the same rule.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetInt");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Byte o = obj.GetByte(arg0);
			// Every Byte value is an exact double, so pushing it as a Lua number loses nothing.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetByte(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				// The Lua double is truncated when cast to a byte, so 7.8 is stored as 7.
				System.Byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 3);
				obj.SetByte(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Byte arg1 = (byte)LuaDLL.luaL_checknumber(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetByte(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetByte");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.UInt32 o = obj.GetUInt(arg0);
			// Every UInt32 value up to 4294967295 is below 2^53, so it survives exactly as a Lua
			// number.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUInt(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				// The value is truncated the same way as the index, so 3.5 is stored as 3.
				System.UInt32 arg1 = (uint)LuaDLL.luaL_checknumber(L, 3);
				obj.SetUInt(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.UInt32 arg1 = (uint)LuaDLL.luaL_checknumber(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetUInt(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetUInt");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int64 o = obj.GetLong(arg0);
			// Int64 is pushed through tolua_pushint64 because a double holds integers exactly only
			// up to 2^53; 2^53 + 1, for example, would round if pushed as a plain number.
			LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLong(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				// tolua_checkint64 reads slot 3 as a 64-bit integer rather than as a double, so a
				// value taken from GetLong can be passed back without going through floating
				// point.
				System.Int64 arg1 = LuaDLL.tolua_checkint64(L, 3);
				obj.SetLong(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int64 arg1 = LuaDLL.tolua_checkint64(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetLong(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetLong");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetULong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.UInt64 o = obj.GetULong(arg0);
			// UInt64 has its own unsigned push, so values above Int64.MaxValue, up to
			// 18446744073709551615, keep their full range.
			LuaDLL.tolua_pushuint64(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetULong(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				// tolua_checkuint64 reads slot 3 as an unsigned 64-bit value, mirroring
				// tolua_pushuint64 in GetULong.
				System.UInt64 arg1 = (ulong)LuaDLL.tolua_checkuint64(L, 3);
				obj.SetULong(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.UInt64 arg1 = (ulong)LuaDLL.tolua_checkuint64(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetULong(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetULong");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.String o = obj.GetString(arg0);
			// lua_pushstring passes the C# string to Lua as a Lua string value.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetString(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.String arg1 = ToLua.CheckString(L, 3);
				obj.SetString(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.String arg1 = ToLua.CheckString(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetString(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetString");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFloat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Single o = obj.GetFloat(arg0);
			// Widening a float to double keeps the float's rounding, so 0.1f reaches Lua as about
			// 0.10000000149 rather than 0.1.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetFloat(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				// Narrowing the Lua double to float rounds it to single precision, so 0.1 is
				// stored as about 0.10000000149.
				System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
				obj.SetFloat(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetFloat(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetWorkUnit.NetAttributeBase.SetFloat");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUIntGuard(IntPtr L)
	{
		try
		{
			// The Guard getters follow the same stack rule as the plain getters: exactly the
			// instance and an index.
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.UInt32 o = obj.GetUIntGuard(arg0);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLongGuard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			// Like GetLong, the Int64 result keeps full precision by going through
			// tolua_pushint64.
			System.Int64 o = obj.GetLongGuard(arg0);
			LuaDLL.tolua_pushint64(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetULongGuard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetWorkUnit.NetAttributeBase obj = (NetWorkUnit.NetAttributeBase)ToLua.CheckObject<NetWorkUnit.NetAttributeBase>(L, 1);
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.UInt64 o = obj.GetULongGuard(arg0);
			// Like GetULong, the unsigned 64-bit push keeps values above Int64.MaxValue intact.
			LuaDLL.tolua_pushuint64(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
