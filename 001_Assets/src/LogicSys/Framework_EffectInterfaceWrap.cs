/*
 * Exposes the static effect API of Framework.EffectInterface to Lua as a global table named
 * EffectInterface. Register must run on a LuaState before any script can call these names, and
 * each name maps to one private callback below. Every callback reads its arguments from the Lua
 * stack by 1-based position, forwards them to the matching EffectInterface method, pushes any
 * integer result back, and returns how many values it pushed. Where several argument counts are
 * accepted, the count picks the overload and omitted trailing arguments get fixed defaults; a C#
 * exception is turned into a Lua error instead of escaping into native code.
 */
using System;
using LuaInterface;

public class Framework_EffectInterfaceWrap
{
	/// <summary>
	/// Binds each Lua-visible name to its callback between BeginStaticLibs and EndStaticLibs, which
	/// must stay paired. Scripts see only these strings, so renaming a C# method leaves the Lua API
	/// unchanged, and editing a string changes what scripts must call.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("EffectInterface");
		L.RegFunction("PlayEffect_Creature_Position", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Creature_Position));
		L.RegFunction("PlayEffect_Creature_Transform", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Creature_Transform));
		L.RegFunction("PlayEffect_Creature_Follow", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Creature_Follow));
		L.RegFunction("PlayEffect_Player_Position", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Player_Position));
		L.RegFunction("PlayEffect_Player_Transform", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Player_Transform));
		L.RegFunction("PlayEffect_Player_Follow", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_Player_Follow));
		L.RegFunction("SleepEffect", new LuaCSFunction(Framework_EffectInterfaceWrap.SleepEffect));
		L.RegFunction("EntityPlayEffect", new LuaCSFunction(Framework_EffectInterfaceWrap.EntityPlayEffect));
		L.RegFunction("StopEffect", new LuaCSFunction(Framework_EffectInterfaceWrap.StopEffect));
		L.RegFunction("StopAllEffect", new LuaCSFunction(Framework_EffectInterfaceWrap.StopAllEffect));
		L.RegFunction("PlayEffect_World", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_World));
		L.RegFunction("PlayEffect_WorldXZ", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_WorldXZ));
		L.RegFunction("PlayEffect_UI", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_UI));
		L.RegFunction("PlayEffect_UIEX", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_UIEX));
		L.RegFunction("PlayEffect_UIByMark", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_UIByMark));
		L.RegFunction("PlayEffect_UIEXByMark", new LuaCSFunction(Framework_EffectInterfaceWrap.PlayEffect_UIEXByMark));
		L.RegFunction("StopEffectByMark", new LuaCSFunction(Framework_EffectInterfaceWrap.StopEffectByMark));
		L.RegFunction("StopEffectByMarkList", new LuaCSFunction(Framework_EffectInterfaceWrap.StopEffectByMarkList));
		L.RegFunction("DestroyDetachingEffect", new LuaCSFunction(Framework_EffectInterfaceWrap.DestroyDetachingEffect));
		L.RegFunction("SetDowloadEffectOfLayer", new LuaCSFunction(Framework_EffectInterfaceWrap.SetDowloadEffectOfLayer));
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute lets ahead-of-time compiled runtimes such as IL2CPP marshal this static method
	/// as a native Lua callback; every callback in this class carries it for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Creature_Position(IntPtr L)
	{
		int result;
		try
		{
			// Exactly four arguments are required; any other count raises a Lua error before an
			// argument is read.
			ToLua.CheckArgsCount(L, 4);
			// CheckObject raises a Lua error if the first argument is not a Creature.
			GameLogic.Creature host = (GameLogic.Creature)ToLua.CheckObject<GameLogic.Creature>(L, 1);
			// Lua numbers arrive as doubles and the cast truncates toward zero, so 3.9 becomes 3;
			// the other integer arguments in this class are read the same way.
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			// The integer returned by EffectInterface is pushed as the only Lua result, so the
			// script receives it as the return value.
			int value = Framework.EffectInterface.PlayEffect_Creature_Position(host, type, effectId, flag);
			LuaDLL.lua_pushinteger(L, value);
			// Returning 1 tells Lua that one value was pushed onto the stack.
			result = 1;
		}
		catch (Exception e)
		{
			// toluaL_exception reports the C# exception as a Lua error, so it does not unwind
			// through the native Lua call frames.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Creature_Transform(IntPtr L)
	{
		int result;
		try
		{
			// Six arguments are required: the four of the Position variant plus a node name and a
			// second flag.
			ToLua.CheckArgsCount(L, 6);
			GameLogic.Creature host = (GameLogic.Creature)ToLua.CheckObject<GameLogic.Creature>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			// CheckString raises a Lua error if position 5 is not a string.
			string parentNodeName = ToLua.CheckString(L, 5);
			bool flag2 = LuaDLL.luaL_checkboolean(L, 6);
			int value = Framework.EffectInterface.PlayEffect_Creature_Transform(host, type, effectId, flag, parentNodeName, flag2);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Creature_Follow(IntPtr L)
	{
		int result;
		try
		{
			// Same argument layout and checks as PlayEffect_Creature_Position, forwarded to the
			// Follow method instead.
			ToLua.CheckArgsCount(L, 4);
			GameLogic.Creature host = (GameLogic.Creature)ToLua.CheckObject<GameLogic.Creature>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			int value = Framework.EffectInterface.PlayEffect_Creature_Follow(host, type, effectId, flag);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Player_Position(IntPtr L)
	{
		int result;
		try
		{
			// Same layout as the Creature variants, but the first argument must be a PlayerAvatar.
			ToLua.CheckArgsCount(L, 4);
			GameLogic.PlayerAvatar host = (GameLogic.PlayerAvatar)ToLua.CheckObject<GameLogic.PlayerAvatar>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			int value = Framework.EffectInterface.PlayEffect_Player_Position(host, type, effectId, flag);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Player_Transform(IntPtr L)
	{
		int result;
		try
		{
			// Six arguments, matching PlayEffect_Creature_Transform with a PlayerAvatar host.
			ToLua.CheckArgsCount(L, 6);
			GameLogic.PlayerAvatar host = (GameLogic.PlayerAvatar)ToLua.CheckObject<GameLogic.PlayerAvatar>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			string parentNodeName = ToLua.CheckString(L, 5);
			bool flag2 = LuaDLL.luaL_checkboolean(L, 6);
			int value = Framework.EffectInterface.PlayEffect_Player_Transform(host, type, effectId, flag, parentNodeName, flag2);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_Player_Follow(IntPtr L)
	{
		int result;
		try
		{
			// Four arguments, matching PlayEffect_Creature_Follow with a PlayerAvatar host.
			ToLua.CheckArgsCount(L, 4);
			GameLogic.PlayerAvatar host = (GameLogic.PlayerAvatar)ToLua.CheckObject<GameLogic.PlayerAvatar>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			int effectId = (int)LuaDLL.luaL_checknumber(L, 3);
			bool flag = LuaDLL.luaL_checkboolean(L, 4);
			int value = Framework.EffectInterface.PlayEffect_Player_Follow(host, type, effectId, flag);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SleepEffect(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop returns the number of arguments passed, which selects the overload below.
			int num = LuaDLL.lua_gettop(L);
			if (num == 1)
			{
				int id = (int)LuaDLL.luaL_checknumber(L, 1);
				// With only an id, false is passed for the sleep flag, so SleepEffect(7) behaves
				// as SleepEffect(7, false).
				Framework.EffectInterface.SleepEffect(id, false);
				// Nothing is pushed, so the call returns no values to Lua.
				result = 0;
			}
			else if (num == 2)
			{
				int id2 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool sleep = LuaDLL.luaL_checkboolean(L, 2);
				Framework.EffectInterface.SleepEffect(id2, sleep);
				result = 0;
			}
			else
			{
				// Any other argument count raises a Lua error naming the C# method.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.EffectInterface.SleepEffect");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EntityPlayEffect(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			// The id is read as a 64-bit value rather than being cast to int as the effect ids
			// elsewhere in this class are.
			long id = LuaDLL.tolua_checkint64(L, 1);
			string name = ToLua.CheckString(L, 2);
			// The third argument is truncated to int like the other numeric arguments.
			int objectType = (int)LuaDLL.luaL_checknumber(L, 3);
			int value = Framework.EffectInterface.EntityPlayEffect(id, name, objectType);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopEffect(IntPtr L)
	{
		int result;
		try
		{
			// Exactly one argument, the id, is required; nothing is returned to Lua.
			ToLua.CheckArgsCount(L, 1);
			int id = (int)LuaDLL.luaL_checknumber(L, 1);
			Framework.EffectInterface.StopEffect(id);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopAllEffect(IntPtr L)
	{
		int result;
		try
		{
			// No arguments are accepted; passing any raises a Lua error.
			ToLua.CheckArgsCount(L, 0);
			Framework.EffectInterface.StopAllEffect();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_World(IntPtr L)
	{
		int result;
		try
		{
			// The argument count picks between the three- and four-argument forms.
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int type = (int)LuaDLL.luaL_checknumber(L, 1);
				// Position and rotation are read as Vector3 values from positions 2 and 3.
				UnityEngine.Vector3 pos = ToLua.ToVector3(L, 2);
				UnityEngine.Vector3 euler = ToLua.ToVector3(L, 3);
				// With three arguments playType defaults to 0, so (type, pos, euler) equals (type,
				// pos, euler, 0).
				int value = Framework.EffectInterface.PlayEffect_World(type, pos, euler, 0);
				LuaDLL.lua_pushinteger(L, value);
				result = 1;
			}
			else if (num == 4)
			{
				int type2 = (int)LuaDLL.luaL_checknumber(L, 1);
				UnityEngine.Vector3 pos2 = ToLua.ToVector3(L, 2);
				UnityEngine.Vector3 euler2 = ToLua.ToVector3(L, 3);
				// The optional fourth argument overrides the default playType of 0.
				int playType = (int)LuaDLL.luaL_checknumber(L, 4);
				int value2 = Framework.EffectInterface.PlayEffect_World(type2, pos2, euler2, playType);
				LuaDLL.lua_pushinteger(L, value2);
				result = 1;
			}
			else
			{
				// Any count other than three or four raises a Lua error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.EffectInterface.PlayEffect_World");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_WorldXZ(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int type = (int)LuaDLL.luaL_checknumber(L, 1);
				// Only x and z come from Lua; no y coordinate is read here.
				float x = (float)LuaDLL.luaL_checknumber(L, 2);
				float z = (float)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.Vector3 euler = ToLua.ToVector3(L, 4);
				// With four arguments playType defaults to 0, as in PlayEffect_World.
				int value = Framework.EffectInterface.PlayEffect_WorldXZ(type, x, z, euler, 0);
				LuaDLL.lua_pushinteger(L, value);
				result = 1;
			}
			else if (num == 5)
			{
				int type2 = (int)LuaDLL.luaL_checknumber(L, 1);
				float x2 = (float)LuaDLL.luaL_checknumber(L, 2);
				float z2 = (float)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.Vector3 euler2 = ToLua.ToVector3(L, 4);
				int playType = (int)LuaDLL.luaL_checknumber(L, 5);
				int value2 = Framework.EffectInterface.PlayEffect_WorldXZ(type2, x2, z2, euler2, playType);
				LuaDLL.lua_pushinteger(L, value2);
				result = 1;
			}
			else
			{
				// Any count other than four or five raises a Lua error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.EffectInterface.PlayEffect_WorldXZ");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_UI(IntPtr L)
	{
		int result;
		try
		{
			// Three, four or five arguments are accepted, each later form adding one trailing
			// argument.
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int type = (int)LuaDLL.luaL_checknumber(L, 1);
				UnityEngine.Transform parent = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				float scale = (float)LuaDLL.luaL_checknumber(L, 3);
				// Three arguments fill playType with 0 and the final flag with true, so (5, t,
				// 1.5) becomes PlayEffect_UI(5, t, 1.5, 0, true).
				int value = Framework.EffectInterface.PlayEffect_UI(type, parent, scale, 0, true);
				LuaDLL.lua_pushinteger(L, value);
				result = 1;
			}
			else if (num == 4)
			{
				int type2 = (int)LuaDLL.luaL_checknumber(L, 1);
				UnityEngine.Transform parent2 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				float scale2 = (float)LuaDLL.luaL_checknumber(L, 3);
				int playType = (int)LuaDLL.luaL_checknumber(L, 4);
				// Four arguments supply playType but still pass true for the final flag.
				int value2 = Framework.EffectInterface.PlayEffect_UI(type2, parent2, scale2, playType, true);
				LuaDLL.lua_pushinteger(L, value2);
				result = 1;
			}
			else if (num == 5)
			{
				int type3 = (int)LuaDLL.luaL_checknumber(L, 1);
				UnityEngine.Transform parent3 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				float scale3 = (float)LuaDLL.luaL_checknumber(L, 3);
				int playType2 = (int)LuaDLL.luaL_checknumber(L, 4);
				// Only the five-argument form lets a script pass false for the final flag.
				bool flag = LuaDLL.luaL_checkboolean(L, 5);
				int value3 = Framework.EffectInterface.PlayEffect_UI(type3, parent3, scale3, playType2, flag);
				LuaDLL.lua_pushinteger(L, value3);
				result = 1;
			}
			else
			{
				// Any count other than three to five raises a Lua error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.EffectInterface.PlayEffect_UI");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_UIEX(IntPtr L)
	{
		int result;
		try
		{
			// Exactly four arguments are required; this form has no defaults and takes a name
			// string in place of the scale.
			ToLua.CheckArgsCount(L, 4);
			int type = (int)LuaDLL.luaL_checknumber(L, 1);
			UnityEngine.Transform parent = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			string name = ToLua.CheckString(L, 3);
			int playType = (int)LuaDLL.luaL_checknumber(L, 4);
			int value = Framework.EffectInterface.PlayEffect_UIEX(type, parent, name, playType);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_UIByMark(IntPtr L)
	{
		int result;
		try
		{
			// The mark string comes first, shifting every other argument one position right
			// compared with PlayEffect_UI.
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				string uiMark = ToLua.CheckString(L, 1);
				int type = (int)LuaDLL.luaL_checknumber(L, 2);
				UnityEngine.Transform parent = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 3);
				float scale = (float)LuaDLL.luaL_checknumber(L, 4);
				// Four arguments default playType to 0 and the final flag to true, the same
				// defaults PlayEffect_UI uses.
				int value = Framework.EffectInterface.PlayEffect_UIByMark(uiMark, type, parent, scale, 0, true);
				LuaDLL.lua_pushinteger(L, value);
				result = 1;
			}
			else if (num == 5)
			{
				string uiMark2 = ToLua.CheckString(L, 1);
				int type2 = (int)LuaDLL.luaL_checknumber(L, 2);
				UnityEngine.Transform parent2 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 3);
				float scale2 = (float)LuaDLL.luaL_checknumber(L, 4);
				int playType = (int)LuaDLL.luaL_checknumber(L, 5);
				// Five arguments supply playType while the final flag stays true.
				int value2 = Framework.EffectInterface.PlayEffect_UIByMark(uiMark2, type2, parent2, scale2, playType, true);
				LuaDLL.lua_pushinteger(L, value2);
				result = 1;
			}
			else if (num == 6)
			{
				string uiMark3 = ToLua.CheckString(L, 1);
				int type3 = (int)LuaDLL.luaL_checknumber(L, 2);
				UnityEngine.Transform parent3 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 3);
				float scale3 = (float)LuaDLL.luaL_checknumber(L, 4);
				int playType2 = (int)LuaDLL.luaL_checknumber(L, 5);
				// Only the six-argument form can pass false for the final flag.
				bool flag = LuaDLL.luaL_checkboolean(L, 6);
				int value3 = Framework.EffectInterface.PlayEffect_UIByMark(uiMark3, type3, parent3, scale3, playType2, flag);
				LuaDLL.lua_pushinteger(L, value3);
				result = 1;
			}
			else
			{
				// Any count other than four to six raises a Lua error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.EffectInterface.PlayEffect_UIByMark");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayEffect_UIEXByMark(IntPtr L)
	{
		int result;
		try
		{
			// Exactly five arguments are required: the mark string followed by the four
			// PlayEffect_UIEX arguments.
			ToLua.CheckArgsCount(L, 5);
			string uiMark = ToLua.CheckString(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Transform parent = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 3);
			string name = ToLua.CheckString(L, 4);
			int playType = (int)LuaDLL.luaL_checknumber(L, 5);
			int value = Framework.EffectInterface.PlayEffect_UIEXByMark(uiMark, type, parent, name, playType);
			LuaDLL.lua_pushinteger(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopEffectByMark(IntPtr L)
	{
		int result;
		try
		{
			// Exactly one argument, the mark string, is required.
			ToLua.CheckArgsCount(L, 1);
			string uiMark = ToLua.CheckString(L, 1);
			Framework.EffectInterface.StopEffectByMark(uiMark);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopEffectByMarkList(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckStringArray converts the Lua value at position 1 into a C# string array,
			// raising a Lua error if it cannot.
			string[] uiMarkList = ToLua.CheckStringArray(L, 1);
			Framework.EffectInterface.StopEffectByMarkList(uiMarkList);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyDetachingEffect(IntPtr L)
	{
		int result;
		try
		{
			// No arguments are accepted, and nothing is returned to Lua.
			ToLua.CheckArgsCount(L, 0);
			Framework.EffectInterface.DestroyDetachingEffect();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetDowloadEffectOfLayer(IntPtr L)
	{
		int result;
		try
		{
			// Exactly two arguments are required.
			ToLua.CheckArgsCount(L, 2);
			int layerIndex = (int)LuaDLL.luaL_checknumber(L, 1);
			// The second argument is a number, not a boolean, and is truncated to int like the
			// layer index, so 1.0 arrives as 1.
			int flag = (int)LuaDLL.luaL_checknumber(L, 2);
			Framework.EffectInterface.SetDowloadEffectOfLayer(layerIndex, flag);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
