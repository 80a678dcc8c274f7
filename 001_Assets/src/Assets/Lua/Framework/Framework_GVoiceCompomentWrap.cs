/*
 * Exposes GVoiceCompoment to Lua as a MonoBehaviour subclass with a string conversion and a
 * read-only IsPlaying value.
 */
using System;
using LuaInterface;

public class Framework_GVoiceCompomentWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Framework.GVoiceCompoment), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("IsPlaying", get_IsPlaying, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsPlaying(IntPtr L)
	{
		try
		{
			// IsPlaying is static, so no object is read from the Lua stack. One boolean is pushed,
			// and 1 is returned as the result count.
			LuaDLL.lua_pushboolean(L, Framework.GVoiceCompoment.IsPlaying);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
