using System;
using LuaInterface;

public class VELNOZO_VELNOZOWidgetBaseWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(VELNOZO.VELNOZOWidgetBase), typeof(VELNOZO.VELNOZOResourceLoader));
		L.RegFunction("SetChild3DDisplayStand", SetChild3DDisplayStand);
		L.RegFunction("Use3DDisplaySkill", Use3DDisplaySkill);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChild3DDisplayStand(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 9);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int[] arg2 = ToLua.CheckNumberArray<int>(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			UnityEngine.Vector3 arg4 = ToLua.ToVector3(L, 6);
			UnityEngine.Vector3 arg5 = ToLua.ToVector3(L, 7);
			int arg6 = (int)LuaDLL.luaL_checknumber(L, 8);
			UnityEngine.Vector3 arg7 = ToLua.ToVector3(L, 9);
			obj.SetChild3DDisplayStand(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Use3DDisplaySkill(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.Use3DDisplaySkill(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
