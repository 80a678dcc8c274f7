using System;
using LuaInterface;

public class Framework_GameInterfaceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Framework.GameInterface), typeof(System.Object));
		L.RegFunction("SendSystemNotify", SendSystemNotify);
		L.RegFunction("SendPlayerNotify", SendPlayerNotify);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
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
