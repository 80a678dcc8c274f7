/*
 * Binds static GameInterface methods into Lua as a class derived from System.Object. Each wrapper
 * checks the argument count, converts the Lua values to C# types, calls the matching GameInterface
 * method and returns how many results it pushed; an exception is handed to toluaL_exception. Five
 * notices that take one string share SendText, which holds the count check, the call and the
 * exception handling once.
 */
using System;
using LuaInterface;

public class Framework_GameInterfaceWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass ties the functions registered below to the GameInterface type, with
		// System.Object as its base, until EndClass.
		L.BeginClass(typeof(Framework.GameInterface), typeof(System.Object));
		L.RegFunction("SetupMapCamera", SetupMapCamera);
		L.RegFunction("GetMainCamera", GetMainCamera);
		L.RegFunction("SendSystemNotify", SendSystemNotify);
		L.RegFunction("SendPlayerNotify", SendPlayerNotify);
		L.RegFunction("SendHorseLampMessage", SendHorseLampMessage);
		L.RegFunction("SendSystemNotifyMergeMsg", SendSystemNotifyMergeMsg);
		L.RegFunction("SendPlayerWarning", SendPlayerWarning);
		L.RegFunction("SendAttrChangeNotify", SendAttrChangeNotify);
		L.RegFunction("SendSealTip", SendSealTip);
		L.RegFunction("SendPlayerWarnNotifyXY", SendPlayerWarnNotifyXY);
		L.RegFunction("SendFightTip", SendFightTip);
		L.RegFunction("SendAdvanceTipXY", SendAdvanceTipXY);
		// __tostring uses ToLua.op_ToString for converting GameInterface values to strings in Lua.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetupMapCamera(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.Creature arg0 = (GameLogic.Creature)ToLua.CheckObject(L, 1, typeof(GameLogic.Creature));
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			Framework.GameInterface.SetupMapCamera(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMainCamera(IntPtr L)
	{
		try
		{
			// Takes no arguments; the camera object is pushed and one result returned.
			ToLua.CheckArgsCount(L, 0);
			UnityEngine.Camera o = Framework.GameInterface.GetMainCamera();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendSystemNotify(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			Framework.GameInterface.SendSystemNotify(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPlayerNotify(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			Framework.GameInterface.SendPlayerNotify(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	// The notices that take one text.
	static int SendText(IntPtr L, Action<string> send)
	{
		// SendText is called by the wrappers below rather than by Lua, so it carries no
		// MonoPInvokeCallback attribute; send receives the first argument read as a string.
		try
		{
			ToLua.CheckArgsCount(L, 1);
			send(ToLua.CheckString(L, 1));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Each one-line wrapper passes a GameInterface method as the Action&lt;string&gt;, so another
	/// one-string notice needs only this pattern.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendHorseLampMessage(IntPtr L) { return SendText(L, Framework.GameInterface.SendHorseLampMessage); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendSystemNotifyMergeMsg(IntPtr L) { return SendText(L, Framework.GameInterface.SendSystemNotifyMergeMsg); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPlayerWarning(IntPtr L) { return SendText(L, Framework.GameInterface.SendPlayerWarning); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendAttrChangeNotify(IntPtr L) { return SendText(L, Framework.GameInterface.SendAttrChangeNotify); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendSealTip(IntPtr L) { return SendText(L, Framework.GameInterface.SendSealTip); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPlayerWarnNotifyXY(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string arg0 = ToLua.CheckString(L, 1);
			// The position is read with ToVector3 rather than a Check call, after the checked
			// string.
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 2);
			Framework.GameInterface.SendPlayerWarnNotifyXY(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendFightTip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both numbers are cast from Lua doubles to int, dropping any fraction.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			Framework.GameInterface.SendFightTip(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendAdvanceTipXY(IntPtr L)
	{
		try
		{
			// Exactly three arguments; the third is truncated to int.
			ToLua.CheckArgsCount(L, 3);
			string arg0 = ToLua.CheckString(L, 1);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			Framework.GameInterface.SendAdvanceTipXY(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
