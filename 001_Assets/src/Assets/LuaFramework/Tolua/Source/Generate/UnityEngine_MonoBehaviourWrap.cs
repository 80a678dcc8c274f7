/*
 * Registers MonoBehaviour for Lua as a subclass of Behaviour, adding only its __tostring
 * metamethod.
 */
using System;
using LuaInterface;

public class UnityEngine_MonoBehaviourWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour));
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}
}
