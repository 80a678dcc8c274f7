using System;
using LuaInterface;

public class Framework_ChatInterfaceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Framework.ChatInterface), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("InitSysShowPos", InitSysShowPos);
		L.RegFunction("Req_SendPublicMsg", Req_SendPublicMsg);
		L.RegFunction("Initialize", Initialize);
		L.RegFunction("BindLua", BindLua);
		L.RegFunction("SetPrivateChatActorIdAndName", SetPrivateChatActorIdAndName);
		L.RegFunction("PlayVoice", PlayVoice);
		L.RegFunction("StartRecord", StartRecord);
		L.RegFunction("EndRecord", EndRecord);
		L.RegFunction("StartVoiceHand", StartVoiceHand);
		L.RegFunction("Req_SendPrivateMsg", Req_SendPrivateMsg);
		L.RegFunction("RefreshTongZhi", RefreshTongZhi);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitSysShowPos(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int[] arg0 = ToLua.CheckNumberArray<int>(L, 1);
			int[] arg1 = ToLua.CheckNumberArray<int>(L, 2);
			int[] arg2 = ToLua.CheckNumberArray<int>(L, 3);
			Framework.ChatInterface.InitSysShowPos(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Req_SendPublicMsg(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				string arg1 = ToLua.CheckString(L, 2);
				bool o = Framework.ChatInterface.Req_SendPublicMsg(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3)
			{
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				string arg1 = ToLua.CheckString(L, 2);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = Framework.ChatInterface.Req_SendPublicMsg(arg0, arg1, arg2);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ChatInterface.Req_SendPublicMsg");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Framework.ChatInterface.Initialize();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BindLua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			Framework.ChatInterface.BindLua(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPrivateChatActorIdAndName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			Framework.ChatInterface.SetPrivateChatActorIdAndName(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVoice(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Framework.ChatInterface obj = (Framework.ChatInterface)ToLua.CheckObject<Framework.ChatInterface>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.PlayVoice(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Framework.ChatInterface obj = (Framework.ChatInterface)ToLua.CheckObject<Framework.ChatInterface>(L, 1);
			bool o = obj.StartRecord();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Framework.ChatInterface obj = (Framework.ChatInterface)ToLua.CheckObject<Framework.ChatInterface>(L, 1);
			int o = obj.EndRecord();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartVoiceHand(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			Framework.ChatInterface obj = (Framework.ChatInterface)ToLua.CheckObject<Framework.ChatInterface>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.StartVoiceHand(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Req_SendPrivateMsg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			bool o = Framework.ChatInterface.Req_SendPrivateMsg(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshTongZhi(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Framework.ChatInterface obj = (Framework.ChatInterface)ToLua.CheckObject<Framework.ChatInterface>(L, 1);
			obj.RefreshTongZhi();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, Framework.ChatInterface.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
