/*
 * Registers UnityEngine.Behaviour for Lua as a subclass of Component, with only a string
 * conversion.
 */
using System;
using LuaInterface;

public class UnityEngine_BehaviourWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component));
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}
}
