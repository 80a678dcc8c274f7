/// <summary>
/// Registers NetWorkUnit.EntityAttribute as a Lua class deriving from NetWorkUnit.NetAttributeBase,
/// with a New constructor and a __tostring metamethod.
/// </summary>
public class NetWorkUnit_EntityAttributeWrap {
	public NetWorkUnit_EntityAttributeWrap() { }
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(NetWorkUnit.EntityAttribute), typeof(NetWorkUnit.NetAttributeBase), null);
		L.RegFunction("New", _CreateNetWorkUnit_EntityAttribute);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateNetWorkUnit_EntityAttribute(System.IntPtr L) {
		try {
			// New accepts only a call with no arguments; passing any argument raises a Lua error
			// instead of constructing the object.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 0) {
				NetWorkUnit.EntityAttribute obj = new NetWorkUnit.EntityAttribute();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NetWorkUnit.EntityAttribute.New");
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
