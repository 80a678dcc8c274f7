/*
 * ToLua binding for VELNOZOWidgetBase. Register maps each Lua name to a static callback. Each
 * callback checks the exact argument count, counting the widget at stack index 1, and reads the
 * typed arguments. It then calls the C# method of the same name, pushes any result, and returns
 * the number of values pushed. Numbers are read as Lua numbers and cast to int, so fractions
 * truncate toward zero: 2.9 becomes 2 and -2.9 becomes -2.
 */
using System;
using LuaInterface;

public class VELNOZO_VELNOZOWidgetBaseWrap
{
	/// <summary>
	/// Declares VELNOZOWidgetBase to the Lua state with VELNOZOResourceLoader as its base type. The
	/// registrations sit between BeginClass and EndClass.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(VELNOZO.VELNOZOWidgetBase), typeof(VELNOZO.VELNOZOResourceLoader));
		L.RegFunction("SetChild3DDisplayStand", SetChild3DDisplayStand);
		L.RegFunction("Use3DDisplaySkill", Use3DDisplaySkill);
		L.RegFunction("SetChildSlotItem", SetChildSlotItem);
		L.RegFunction("SetChildSlotItemWithCount", SetChildSlotItemWithCount);
		L.RegFunction("GetChildSlotItemPannel", GetChildSlotItemPannel);
		L.RegFunction("SetChildStarLabelWithTemp", SetChildStarLabelWithTemp);
		L.RegFunction("SetChildStarSlot", SetChildStarSlot);
		L.RegFunction("SetChildCSImageIcon", SetChildCSImageIcon);
		L.RegFunction("SetChildImageExGray", SetChildImageExGray);
		L.RegFunction("SetChildTextGray", SetChildTextGray);
		L.RegFunction("SetChildRawImageExModel", SetChildRawImageExModel);
		L.RegFunction("RawImageUseSkill", RawImageUseSkill);
		L.RegFunction("SetChildAnimationID", SetChildAnimationID);
		L.RegFunction("SetChildSlider", SetChildSlider);
		L.RegFunction("GetChildSliderCurValue", GetChildSliderCurValue);
		L.RegFunction("SetChildToggleButton", SetChildToggleButton);
		L.RegFunction("GetChildToggleButton", GetChildToggleButton);
		L.RegFunction("SetChildSetRadio", SetChildSetRadio);
		L.RegFunction("SetChildSimpleListAndWinlua", SetChildSimpleListAndWinlua);
		L.RegFunction("SetChildProgress", SetChildProgress);
		L.RegFunction("SetPointLineMap", SetPointLineMap);
		L.RegFunction("GetCommonComponent", GetCommonComponent);
		L.RegFunction("SetChildBagScrollView_InitSlotArray", SetChildBagScrollView_InitSlotArray);
		// Metamethod so that Lua's tostring on a widget goes through ToLua.op_ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua call this static method, which AOT platforms need for any C#
	/// callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChild3DDisplayStand(IntPtr L)
	{
		try
		{
			// Nine values means the widget plus eight method arguments; any other count fails
			// before anything is read.
			ToLua.CheckArgsCount(L, 9);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			// luaL_checknumber raises an error for a non-number; the cast then drops any fraction.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			// The fourth value is read as a number array and converted to int[].
			int[] arg2 = ToLua.CheckNumberArray<int>(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			// The three vectors use ToVector3 rather than a Check call.
			UnityEngine.Vector3 arg4 = ToLua.ToVector3(L, 6);
			UnityEngine.Vector3 arg5 = ToLua.ToVector3(L, 7);
			int arg6 = (int)LuaDLL.luaL_checknumber(L, 8);
			UnityEngine.Vector3 arg7 = ToLua.ToVector3(L, 9);
			obj.SetChild3DDisplayStand(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
			return 0;
		}
		catch (Exception e)
		{
			// Any exception from the checks or the widget call becomes a Lua error here instead of
			// crossing the native callback boundary.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget and two ints and pushes nothing, so it returns 0.
	/// </summary>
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

	/// <summary>
	/// Takes the widget, an int, a string and an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildSlotItem(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.SetChildSlotItem(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as SetChildSlotItem, except that the fourth value is read as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildSlotItemWithCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.SetChildSlotItemWithCount(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the panel the widget returns and returns 1, its one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildSlotItemPannel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			VELNOZO.VELNOZOSlotItemPannel o = obj.GetChildSlotItemPannel(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget and three ints; each value is truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildStarLabelWithTemp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.SetChildStarLabelWithTemp(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget, an int, a string at position 3 and three more ints: six values in all.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildStarSlot(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
			int arg4 = (int)LuaDLL.luaL_checknumber(L, 6);
			obj.SetChildStarSlot(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget, an int and a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildCSImageIcon(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetChildCSImageIcon(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// luaL_checkboolean reads the third value as the gray flag.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildImageExGray(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetChildImageExGray(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same argument shape as SetChildImageExGray.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildTextGray(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetChildTextGray(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two ints followed by three floats; the floats keep their fractions.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildRawImageExModel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 6);
			obj.SetChildRawImageExModel(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget and two ints.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RawImageUseSkill(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.RawImageUseSkill(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget and two ints; 1.5 passed from Lua arrives as 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildAnimationID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetChildAnimationID(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int and three floats, which are cast from Lua's double.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildSlider(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			obj.SetChildSlider(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the float as a Lua number and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildSliderCurValue(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			float o = obj.GetChildSliderCurValue(arg0);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget, an int and a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildToggleButton(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetChildToggleButton(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the boolean result and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChildToggleButton(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool o = obj.GetChildToggleButton(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget and two ints.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildSetRadio(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetChildSetRadio(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The fourth value must be a VELNOZOWindowLua object, checked with CheckObject against that
	/// type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildSimpleListAndWinlua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			Lua.VELNOZOWindowLua arg2 = (Lua.VELNOZOWindowLua)ToLua.CheckObject(L, 4, typeof(Lua.VELNOZOWindowLua));
			obj.SetChildSimpleListAndWinlua(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three number values, each truncated to int before the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildProgress(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.SetChildProgress(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The DataProp array is read with CheckObject as an array-typed object, not with a
	/// number-array reader like the int[] in SetChild3DDisplayStand.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPointLineMap(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			Lua.DataProp[] arg1 = (Lua.DataProp[])ToLua.CheckObject(L, 3, typeof(Lua.DataProp[]));
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.SetPointLineMap(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the Component that the widget returns for the int and string, and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCommonComponent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			UnityEngine.Component o = obj.GetCommonComponent(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the widget, an int and a DataProp array read as an object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildBagScrollView_InitSlotArray(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			VELNOZO.VELNOZOWidgetBase obj = (VELNOZO.VELNOZOWidgetBase)ToLua.CheckObject(L, 1, typeof(VELNOZO.VELNOZOWidgetBase));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			Lua.DataProp[] arg1 = (Lua.DataProp[])ToLua.CheckObject(L, 3, typeof(Lua.DataProp[]));
			obj.SetChildBagScrollView_InitSlotArray(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
