/*
 * Exposes three static UIActorScene calls to Lua: ShowScene, ChangeModel and UseSkill. Each
 * wrapper checks the exact argument count and, since no object is passed, reads the numbers in
 * order from stack slot 1. It casts them to int or float and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class ActorSystem_UIActorSceneWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ActorSystem.UIActorScene), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("ShowScene", ShowScene);
		L.RegFunction("ChangeModel", ChangeModel);
		L.RegFunction("UseSkill", UseSkill);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowScene(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			// The cast truncates integer parameters, so 3.9 becomes 3; float parameters keep their
			// fraction at single precision.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 4);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 5);
			bool arg5 = LuaDLL.luaL_checkboolean(L, 6);
			ActorSystem.UIActorScene.ShowScene(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeModel(IntPtr L)
	{
		try
		{
			// Eight numbers: four truncated to int, then four converted to float.
			ToLua.CheckArgsCount(L, 8);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 5);
			float arg5 = (float)LuaDLL.luaL_checknumber(L, 6);
			float arg6 = (float)LuaDLL.luaL_checknumber(L, 7);
			float arg7 = (float)LuaDLL.luaL_checknumber(L, 8);
			ActorSystem.UIActorScene.ChangeModel(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UseSkill(IntPtr L)
	{
		try
		{
			// Two integers, each truncated by the cast.
			ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			ActorSystem.UIActorScene.UseSkill(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
