/// <summary>
/// Exposes the skin loader component to Lua through ToLua. Register declares the class with
/// MonoBehaviour as its base and binds five methods, Lua equality and tostring, and six fields as
/// getter/setter pairs, all between BeginClass and EndClass. Each callback receives the raw Lua
/// state, reads the receiver from stack slot 1 and any arguments from slot 2 onward, and calls into
/// the C# object. It then returns how many values it pushed back. Exceptions are caught in every
/// callback and turned into Lua errors by toluaL_exception, so they never unwind through native Lua
/// frames.
/// </summary>
public class VELNOZO_CSGUIUISkinLoaderWrap
{
	
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing MonoBehaviour as the base lets Lua lookups of inherited members fall through to
		// the base class wrapper, and the null name lets ToLua take the Lua name from the type.
		L.BeginClass(typeof(VELNOZO.CSGUIUISkinLoader), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetType", new LuaInterface.LuaCSFunction(SetType));
		L.RegFunction("GetRootPath", new LuaInterface.LuaCSFunction(GetRootPath));
		L.RegFunction("GetImgPath", new LuaInterface.LuaCSFunction(GetImgPath));
		L.RegFunction("LoadImg", new LuaInterface.LuaCSFunction(LoadImg));
		L.RegFunction("LoadImgFromLua", new LuaInterface.LuaCSFunction(LoadImgFromLua));
		// Mapping __eq makes Lua == between two wrapped components use the comparison below rather
		// than plain userdata identity.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter, so both Lua reads and Lua assignments of the
		// field go through the callbacks further down.
		L.RegVar("rawImage", new LuaInterface.LuaCSFunction(get_rawImage), new LuaInterface.LuaCSFunction(set_rawImage));
		L.RegVar("imgPath_UnityEditor", new LuaInterface.LuaCSFunction(get_imgPath_UnityEditor), new LuaInterface.LuaCSFunction(set_imgPath_UnityEditor));
		L.RegVar("imgPath_Package", new LuaInterface.LuaCSFunction(get_imgPath_Package), new LuaInterface.LuaCSFunction(set_imgPath_Package));
		L.RegVar("type", new LuaInterface.LuaCSFunction(get_type), new LuaInterface.LuaCSFunction(set_type));
		L.RegVar("loadFinishColor", new LuaInterface.LuaCSFunction(get_loadFinishColor), new LuaInterface.LuaCSFunction(set_loadFinishColor));
		L.RegVar("loadFinishDuration", new LuaInterface.LuaCSFunction(get_loadFinishDuration), new LuaInterface.LuaCSFunction(set_loadFinishDuration));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetType(System.IntPtr L)
	{
		try
		{
			// The count includes the receiver, so loader:SetType(2) passes exactly two values, and
			// any other count raises a Lua error.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)LuaInterface.ToLua.CheckObject<VELNOZO.CSGUIUISkinLoader>(L, 1);
			// Lua numbers arrive as double and the cast truncates toward zero, so 2.9 becomes 2
			// and -1.5 becomes -1, while a non-number argument raises a Lua error instead.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetType(arg0);
			// Returning 0 tells Lua that nothing was pushed, so the call yields no values.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetRootPath(System.IntPtr L)
	{
		try
		{
			// Only the receiver is expected, so loader:GetRootPath() is the valid form and extra
			// arguments are rejected.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)LuaInterface.ToLua.CheckObject<VELNOZO.CSGUIUISkinLoader>(L, 1);
			string o = obj.GetRootPath();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetImgPath(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)LuaInterface.ToLua.CheckObject<VELNOZO.CSGUIUISkinLoader>(L, 1);
			string o = obj.GetImgPath();
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int LoadImg(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)LuaInterface.ToLua.CheckObject<VELNOZO.CSGUIUISkinLoader>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The enumerator is only created here and handed to Lua. Nothing in this wrapper
			// iterates it, so the Lua side has to drive it, for instance as a coroutine, for the
			// load to advance.
			System.Collections.IEnumerator o = obj.LoadImg(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int LoadImgFromLua(System.IntPtr L)
	{
		try
		{
			// The receiver plus two strings are required, and they reach LoadImgFromLua in Lua
			// order as arg0 then arg1.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)LuaInterface.ToLua.CheckObject<VELNOZO.CSGUIUISkinLoader>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.LoadImgFromLua(arg0,arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object, so the comparison uses Unity's
			// overloaded ==, under which a destroyed object compares equal to null. An operand
			// that is not a UnityEngine.Object makes the cast throw, and the catch reports it as a
			// Lua error.
			UnityEngine.Object a = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = a==b;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_rawImage(System.IntPtr L)
	{
		// o is declared outside the try so the catch can pass it on. When the receiver never
		// resolved, the nil-index message below is reported instead of the raw exception.
		object o = null;
		try
		{
			// Getters skip CheckArgsCount and CheckObject. A receiver of another type fails at the
			// cast on the next line and is reported through the catch.
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			UnityEngine.UI.RawImage ret = obj.rawImage;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index rawImage on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_imgPath_UnityEditor(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			string ret = obj.imgPath_UnityEditor;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index imgPath_UnityEditor on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_imgPath_Package(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			string ret = obj.imgPath_Package;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index imgPath_Package on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_type(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			// The enum goes out through ToLua.Push, and set_type reads it back with a type check
			// against the same enum type.
			VELNOZO.UISkinPathType ret = obj.type;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index type on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_loadFinishColor(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			UnityEngine.Color ret = obj.loadFinishColor;
			// Color is a struct, so Lua receives a copy, and editing it in Lua changes nothing on
			// the component until it is assigned back through set_loadFinishColor.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loadFinishColor on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_loadFinishDuration(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			float ret = obj.loadFinishDuration;
			// A float widens to the double-based Lua number without loss.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loadFinishDuration on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_rawImage(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			// Unlike the receiver, the new value is type-checked, so assigning something that is
			// not a RawImage raises a Lua error.
			UnityEngine.UI.RawImage arg0 = (UnityEngine.UI.RawImage)LuaInterface.ToLua.CheckObject<UnityEngine.UI.RawImage>(L, 2);
			obj.rawImage = arg0;
			// Setters push nothing, so returning 0 leaves the assignment without a result on the
			// Lua stack.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index rawImage on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_imgPath_UnityEditor(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.imgPath_UnityEditor = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index imgPath_UnityEditor on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_imgPath_Package(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.imgPath_Package = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index imgPath_Package on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_type(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			// SetType takes a plain number truncated to int, but this setter checks the value
			// against UISkinPathType before casting, so Lua must pass a value of that enum type.
			VELNOZO.UISkinPathType arg0 = (VELNOZO.UISkinPathType)LuaInterface.ToLua.CheckObject(L, 2, typeof(VELNOZO.UISkinPathType));
			obj.type = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index type on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_loadFinishColor(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			// The color is taken by value from slot 2, so later changes to the Lua color do not
			// reach the component.
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.loadFinishColor = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loadFinishColor on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_loadFinishDuration(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			VELNOZO.CSGUIUISkinLoader obj = (VELNOZO.CSGUIUISkinLoader)o;
			// The double is narrowed to float, so a value such as 0.1 is stored as the nearest
			// float and extra precision is lost.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.loadFinishDuration = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index loadFinishDuration on a nil value");
		}
	}
}
