/*
 * Exposes VELNOZO.BagScrollView's CreateGridsWithSize to Lua as an instance method that takes two
 * integers.
 */
using System;
using LuaInterface;

public class VELNOZO_BagScrollViewWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(VELNOZO.BagScrollView), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("CreateGridsWithSize", CreateGridsWithSize);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateGridsWithSize(IntPtr L)
	{
		try
		{
			// Three stack slots: the view object plus two numbers, each truncated to int by the
			// cast (3.9 becomes 3).
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.BagScrollView obj = (VELNOZO.BagScrollView)ToLua.CheckObject(L, 1, typeof(VELNOZO.BagScrollView));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.CreateGridsWithSize(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
