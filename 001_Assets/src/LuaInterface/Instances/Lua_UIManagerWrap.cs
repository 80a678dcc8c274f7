/// <summary>
/// Exposes the static members of Lua.UIManager to Lua scripts as a "UIManager" library. Register
/// installs each wrapper and property accessor in the state. Each wrapper then reads its arguments
/// off the Lua stack, calls the matching UIManager member and pushes any result back. Every wrapper
/// returns the count of values it left on the stack and turns a caught .NET exception into a Lua
/// error. The three callback properties hold GameObjectLoaded delegates, and the GameObjectLoaded
/// function lets scripts build such delegates from a Lua function, optionally paired with a table.
/// </summary>
public class Lua_UIManagerWrap {
	public Lua_UIManagerWrap() { }
	public static void Register(LuaInterface.LuaState L) {
		// Each RegFunction and RegVar call sits between BeginStaticLibs and EndStaticLibs, which
		// open and close the UIManager table these names are added to.
		L.BeginStaticLibs("UIManager");
		L.RegFunction("LoadWindow", LoadWindow);
		L.RegFunction("PreLoadWindow", PreLoadWindow);
		L.RegFunction("CreateWindow", CreateWindow);
		L.RegFunction("CreateSubWindow", CreateSubWindow);
		L.RegFunction("PreloadHUD", PreloadHUD);
		L.RegFunction("PreloadHUDFlowText", PreloadHUDFlowText);
		L.RegFunction("ToastLog", ToastLog);
		// RegVar pairs a getter with a setter so scripts read and assign supportToastLog and the
		// callback fields as if they were plain table fields.
		L.RegVar("supportToastLog", get_supportToastLog, set_supportToastLog);
		L.RegVar("sOnVELNOZOWindowLuaLoaded", get_sOnVELNOZOWindowLuaLoaded, set_sOnVELNOZOWindowLuaLoaded);
		L.RegVar("sOnVELNOZOPreloadWindowLuaLoaded", get_sOnVELNOZOPreloadWindowLuaLoaded, set_sOnVELNOZOPreloadWindowLuaLoaded);
		L.RegVar("sOnGameObjectLoaded", get_sOnGameObjectLoaded, set_sOnGameObjectLoaded);
		// GameObjectLoaded is registered as a function, not a variable: calling it from Lua builds
		// and returns a new delegate rather than reading a field.
		L.RegFunction("GameObjectLoaded", Lua_UIManager_GameObjectLoaded);
		L.EndStaticLibs();
	}
	/// <summary>
	/// The MonoPInvokeCallback attribute marks this static method as callable from native Lua code
	/// under ahead-of-time compilation; every wrapper below carries it for the same reason.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadWindow(System.IntPtr L) {
		try {
			// Accepts 3 to 5 arguments, the last two being optional booleans. For example,
			// LoadWindow("a", "b", "c") leaves count at 3, so arg3 and arg4 both default to true,
			// while a fourth argument of false sets only arg3 to false.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count < 3 || count > 5) {
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Lua.UIManager.LoadWindow");
			}
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			bool arg3 = count >= 4 ? LuaInterface.LuaDLL.luaL_checkboolean(L, 4) : true;
			bool arg4 = count >= 5 ? LuaInterface.LuaDLL.luaL_checkboolean(L, 5) : true;
			// The integer returned by UIManager.LoadWindow is the single value handed back to Lua,
			// hence the return of 1.
			int result = Lua.UIManager.LoadWindow(arg0, arg1, arg2, arg3, arg4);
			LuaInterface.LuaDLL.lua_pushinteger(L, result);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PreLoadWindow(System.IntPtr L) {
		try {
			// Same argument count and defaults as LoadWindow, but nothing is pushed, so the call
			// returns no values to Lua.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count < 3 || count > 5) {
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Lua.UIManager.PreLoadWindow");
			}
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			bool arg3 = count >= 4 ? LuaInterface.LuaDLL.luaL_checkboolean(L, 4) : true;
			bool arg4 = count >= 5 ? LuaInterface.LuaDLL.luaL_checkboolean(L, 5) : true;
			Lua.UIManager.PreLoadWindow(arg0, arg1, arg2, arg3, arg4);
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateWindow(System.IntPtr L) {
		try {
			// Exactly three arguments are required: a GameObject prefab, a numeric layer and a
			// name.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UnityEngine.GameObject prefab = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// Lua numbers arrive as doubles and the cast truncates toward zero, so a layer of 2.7
			// becomes 2.
			int layer = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string name = LuaInterface.ToLua.CheckString(L, 3);
			Lua.VELNOZOWindowLua window = Lua.UIManager.CreateWindow(prefab, layer, name);
			LuaInterface.ToLua.Push(L, window);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateSubWindow(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UnityEngine.GameObject prefab = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			// Unlike CreateWindow, the second argument is a parent Transform rather than a layer
			// number.
			UnityEngine.Transform parent = LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			string name = LuaInterface.ToLua.CheckString(L, 3);
			Lua.VELNOZOWindowLua window = Lua.UIManager.CreateSubWindow(prefab, parent, name);
			LuaInterface.ToLua.Push(L, window);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PreloadHUD(System.IntPtr L) {
		try {
			// Exactly two numbers are required, each truncated to int as in CreateWindow.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Lua.UIManager.PreloadHUD(arg0, arg1);
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PreloadHUDFlowText(System.IntPtr L) {
		try {
			// Exactly three numbers are required, each truncated to int before the call.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			Lua.UIManager.PreloadHUDFlowText(arg0, arg1, arg2);
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ToastLog(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string message = LuaInterface.ToLua.CheckString(L, 1);
			// The duration is read as a double and narrowed to float.
			float duration = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Lua.UIManager.ToastLog(message, duration);
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_supportToastLog(System.IntPtr L) {
		try {
			// Each getter pushes one value, the current field, and returns 1.
			LuaInterface.LuaDLL.lua_pushboolean(L, Lua.UIManager.supportToastLog);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_sOnVELNOZOWindowLuaLoaded(System.IntPtr L) {
		try {
			LuaInterface.ToLua.Push(L, Lua.UIManager.sOnVELNOZOWindowLuaLoaded);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_sOnVELNOZOPreloadWindowLuaLoaded(System.IntPtr L) {
		try {
			LuaInterface.ToLua.Push(L, Lua.UIManager.sOnVELNOZOPreloadWindowLuaLoaded);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_sOnGameObjectLoaded(System.IntPtr L) {
		try {
			LuaInterface.ToLua.Push(L, Lua.UIManager.sOnGameObjectLoaded);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_supportToastLog(System.IntPtr L) {
		try {
			// Each setter reads the assigned value from stack slot 2 and does not read slot 1; it
			// pushes nothing and returns 0.
			bool value = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			Lua.UIManager.supportToastLog = value;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_sOnVELNOZOWindowLuaLoaded(System.IntPtr L) {
		try {
			// CheckDelegate converts the assigned Lua value into a GameObjectLoaded delegate; all
			// three callback fields take this same delegate type.
			Lua.UIManager.GameObjectLoaded callback = LuaInterface.ToLua.CheckDelegate<Lua.UIManager.GameObjectLoaded>(L, 2);
			Lua.UIManager.sOnVELNOZOWindowLuaLoaded = callback;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_sOnVELNOZOPreloadWindowLuaLoaded(System.IntPtr L) {
		try {
			Lua.UIManager.GameObjectLoaded callback = LuaInterface.ToLua.CheckDelegate<Lua.UIManager.GameObjectLoaded>(L, 2);
			Lua.UIManager.sOnVELNOZOPreloadWindowLuaLoaded = callback;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_sOnGameObjectLoaded(System.IntPtr L) {
		try {
			Lua.UIManager.GameObjectLoaded callback = LuaInterface.ToLua.CheckDelegate<Lua.UIManager.GameObjectLoaded>(L, 2);
			Lua.UIManager.sOnGameObjectLoaded = callback;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_UIManager_GameObjectLoaded(System.IntPtr L) {
		try {
			// The first argument must be a Lua function. With exactly one argument the delegate is
			// built from that function alone; with two or more, argument 2 must be a table that is
			// passed to the delegate factory together with the function, and any further arguments
			// are not read.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 1);
			if (count == 1) {
				System.Delegate callback = LuaInterface.DelegateTraits<Lua.UIManager.GameObjectLoaded>.Create(func);
				LuaInterface.ToLua.Push(L, callback);
			} else {
				LuaInterface.LuaTable self = LuaInterface.ToLua.CheckLuaTable(L, 2);
				System.Delegate callback = LuaInterface.DelegateTraits<Lua.UIManager.GameObjectLoaded>.Create(func, self);
				LuaInterface.ToLua.Push(L, callback);
			}
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
