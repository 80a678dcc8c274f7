/*
 * Exposes RectTransformUtility to Lua as a class whose only registered function is __tostring.
 */
using LuaInterface;

public class UnityEngine_RectTransformUtilityWrap
{
	static LuaCSFunction cachedFunction;

	public UnityEngine_RectTransformUtilityWrap()
	{
	}

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.RectTransformUtility), typeof(object), null);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Registrations must come between BeginClass and this call, which closes the class.
		L.EndClass();
	}
}
