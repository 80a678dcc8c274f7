/*
 * Registers EntityManager with Lua as a subclass of EntityLookup that exposes only tostring and a
 * read-only Instance. The getter pushes the instance, or passes a C# exception to
 * toluaL_exception.
 */
using System;
using LuaInterface;

public class GameLogic_EntityManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GameLogic.EntityManager), typeof(Framework.EntityLookup));
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, GameLogic.EntityManager.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
