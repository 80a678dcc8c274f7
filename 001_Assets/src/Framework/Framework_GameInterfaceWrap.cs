using System;
using LuaInterface;

public class Framework_GameInterfaceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Framework.GameInterface), typeof(System.Object));
		L.RegFunction("SetupMapCamera", SetupMapCamera);
		L.RegFunction("GetMainCamera", GetMainCamera);
		L.RegFunction("SendSystemNotify", SendSystemNotify);
		L.RegFunction("SendPlayerNotify", SendPlayerNotify);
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
}
