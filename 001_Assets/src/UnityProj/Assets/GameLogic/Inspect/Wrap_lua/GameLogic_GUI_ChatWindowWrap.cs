/*
 * Exposes the chat window component to Lua scripts through the ToLua bridge. Register builds a
 * class table that maps Lua names onto the static callbacks below. Each callback takes its
 * arguments off the Lua stack, calls the matching GameLogic.GUI.ChatWindow member and pushes any
 * result back. Instance methods expect the window at stack index 1, so Lua calls them with colon
 * syntax such as win:DOSend(). The two static members, GetComponent_ChatWindow and
 * ZhuangBeiFormat, read their arguments from index 1. Fields appear to Lua as properties through
 * paired get_ and set_ callbacks, and every callback turns a C# exception into a Lua error so it
 * never escapes into the native Lua runtime.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state. Every member is a static callback of the LuaCSFunction shape: it takes the Lua
/// state pointer and returns how many results it pushed. One set of functions therefore serves
/// every ChatWindow instance in that Lua state.
/// </summary>
public class GameLogic_GUI_ChatWindowWrap
{
	/// <summary>
	/// Must run once on a LuaState before any script uses ChatWindow, and it is the only public
	/// entry point here. Every RegFunction and RegVar call between BeginClass and EndClass adds an
	/// entry to the class table being built.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Naming MonoBehaviour as the base makes Lua lookups that miss in this table continue into
		// the base type's registered bindings.
		L.BeginClass(typeof(GameLogic.GUI.ChatWindow), typeof(UnityEngine.MonoBehaviour));
		// The string is the exact name Lua scripts must use. Lua sees this string, not the name of
		// the C# callback, so the two can differ without Lua noticing.
		L.RegFunction("SetCurrentChannel", SetCurrentChannel);
		L.RegFunction("SetCurrentChannelMain", SetCurrentChannelMain);
		L.RegFunction("OpenPrivateChannelWidthActorId", OpenPrivateChannelWidthActorId);
		L.RegFunction("SetChannelMarker", SetChannelMarker);
		L.RegFunction("CurrentChannelVirtualClick", CurrentChannelVirtualClick);
		L.RegFunction("SetInputableChannel", SetInputableChannel);
		L.RegFunction("DOSend", DOSend);
		L.RegFunction("DOReq_SendPublicMessage", DOReq_SendPublicMessage);
		L.RegFunction("SetReplaceText", SetReplaceText);
		L.RegFunction("OnRecentChatActorAdd", OnRecentChatActorAdd);
		L.RegFunction("OnRecentChatActorSelected", OnRecentChatActorSelected);
		L.RegFunction("OnRecentChatActorRefresh", OnRecentChatActorRefresh);
		// GetComponent_ChatWindow, and ZhuangBeiFormat a few entries below, are registered the
		// same way as instance methods. Their callbacks read no self argument, so Lua calls them
		// with a dot, not a colon.
		L.RegFunction("GetComponent_ChatWindow", GetComponent_ChatWindow);
		L.RegFunction("OnAddBtnClick", OnAddBtnClick);
		L.RegFunction("OnZhuangBeiBtnClick", OnZhuangBeiBtnClick);
		L.RegFunction("OnBiaoQingBtnClick", OnBiaoQingBtnClick);
		L.RegFunction("ReSetZhuangBeiViewportSize", ReSetZhuangBeiViewportSize);
		L.RegFunction("OnZhuangBeiItemClick", OnZhuangBeiItemClick);
		L.RegFunction("ZhuangBeiFormat", ZhuangBeiFormat);
		L.RegFunction("SendLocation", SendLocation);
		L.RegFunction("OnMoreCloseClick", OnMoreCloseClick);
		L.RegFunction("SetNewMessageNum", SetNewMessageNum);
		L.RegFunction("NewMessageClick", NewMessageClick);
		L.RegFunction("OnbtnLianxiRenClick", OnbtnLianxiRenClick);
		L.RegFunction("CloseLianXiRen2", CloseLianXiRen2);
		L.RegFunction("OpenLianXiRen2", OpenLianXiRen2);
		L.RegFunction("OnLianXiRenClosePannelClick", OnLianXiRenClosePannelClick);
		L.RegFunction("SetFirstLianXiRenItem", SetFirstLianXiRenItem);
		L.RegFunction("OnLianXiRenItemClick", OnLianXiRenItemClick);
		L.RegFunction("GetMyActorId", GetMyActorId);
		L.RegFunction("ClearAllLianXiRen", ClearAllLianXiRen);
		L.RegFunction("AddLianXiRen", AddLianXiRen);
		L.RegFunction("GetLianXiRen", GetLianXiRen);
		L.RegFunction("EmotClick", EmotClick);
		L.RegFunction("ChatGuangBoClose", ChatGuangBoClose);
		L.RegFunction("ChatGuangBoOpen", ChatGuangBoOpen);
		L.RegFunction("ChatGuangBoBtnOk", ChatGuangBoBtnOk);
		L.RegFunction("DeleteChat", DeleteChat);
		L.RegFunction("OnVoiceSpeakerClick", OnVoiceSpeakerClick);
		L.RegFunction("OnInputSpeakerClick", OnInputSpeakerClick);
		L.RegFunction("ShowEntryTransition", ShowEntryTransition);
		L.RegFunction("ShowExitTransition", ShowExitTransition);
		// __eq is the Lua equality metamethod, so win1 == win2 in a script runs op_Equality. The
		// comparison then uses Unity's object equality instead of plain userdata identity.
		L.RegFunction("__eq", op_Equality);
		// __tostring uses the shared ToLua helper, so print(win) in Lua shows the window's C#
		// string form.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter. Reading win.InputField in Lua runs
		// get_InputField, and assigning win.InputField = x runs set_InputField.
		L.RegVar("InputField", get_InputField, set_InputField);
		L.RegVar("ButtonList", get_ButtonList, set_ButtonList);
		L.RegVar("ClearInputAfterSendOK", get_ClearInputAfterSendOK, set_ClearInputAfterSendOK);
		L.RegVar("ClearReplaceTextAfterSendOK", get_ClearReplaceTextAfterSendOK, set_ClearReplaceTextAfterSendOK);
		L.RegVar("TitleNameRoot", get_TitleNameRoot, set_TitleNameRoot);
		L.RegVar("InputObj", get_InputObj, set_InputObj);
		L.RegVar("ZhuangBeiLieBiao", get_ZhuangBeiLieBiao, set_ZhuangBeiLieBiao);
		L.RegVar("BiaoQing", get_BiaoQing, set_BiaoQing);
		L.RegVar("BtnLianXiRen", get_BtnLianXiRen, set_BtnLianXiRen);
		L.RegVar("PannelLianXiRen", get_PannelLianXiRen, set_PannelLianXiRen);
		L.RegVar("TitleNameText", get_TitleNameText, set_TitleNameText);
		L.RegVar("winlua", get_winlua, set_winlua);
		L.RegVar("LianXiRenGirdLayout", get_LianXiRenGirdLayout, set_LianXiRenGirdLayout);
		L.RegVar("RecentChatActorList", get_RecentChatActorList, set_RecentChatActorList);
		L.RegVar("ScrollContent", get_ScrollContent, set_ScrollContent);
		L.RegVar("NewMessage", get_NewMessage, set_NewMessage);
		L.RegVar("NewMessageText", get_NewMessageText, set_NewMessageText);
		L.RegVar("LianXiRenNum", get_LianXiRenNum, set_LianXiRenNum);
		L.RegVar("ChatGuangBo", get_ChatGuangBo, set_ChatGuangBo);
		L.RegVar("ChatGuangBoInfo", get_ChatGuangBoInfo, set_ChatGuangBoInfo);
		L.RegVar("stillNum", get_stillNum, set_stillNum);
		L.RegVar("BtnSpeak", get_BtnSpeak, set_BtnSpeak);
		L.RegVar("InputPanel", get_InputPanel, set_InputPanel);
		L.RegVar("VoicePannel", get_VoicePannel, set_VoicePannel);
		// CurrentChannel is registered with a null setter, so Lua code can read it but not assign
		// it.
		L.RegVar("CurrentChannel", get_CurrentChannel, null);
		// Closes the table opened by BeginClass. From here on the ChatWindow bindings are complete
		// for this LuaState.
		L.EndClass();
	}

	/// <summary>
	/// SetCurrentChannel takes the window and one number. The number arrives as a Lua double, and
	/// the (int) cast truncates toward zero: 2.9 is passed as 2 and -1.5 as -1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCurrentChannel(IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error unless the stack holds exactly this many values,
			// the window included. win:SetCurrentChannel() leaves one value, so it fails here
			// before ChatWindow is touched.
			ToLua.CheckArgsCount(L, 2);
			// Raises a Lua error if index 1 is not a ChatWindow. This happens, for example, when
			// the method is called with a dot and the first real argument lands in the self slot.
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetCurrentChannel(arg0);
			// Returning 0 tells Lua the call produced no results.
			return 0;
		}
		catch(Exception e)
		{
			// Turns any C# exception, including one thrown inside ChatWindow, into a Lua error
			// carrying the exception.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SetCurrentChannelMain is the only callback here that chooses between C# overloads. It
	/// chooses by stack size alone, not by the argument types.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCurrentChannelMain(IntPtr L)
	{
		try
		{
			// lua_gettop counts every value on the stack, the window included, so one Lua argument
			// gives a count of 2.
			int count = LuaDLL.lua_gettop(L);

			// win:SetCurrentChannelMain(3) leaves 2 values and calls the one-parameter overload.
			// win:SetCurrentChannelMain(3, false) leaves 3 and takes the branch below.
			if (count == 2)
			{
				GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				obj.SetCurrentChannelMain(arg0);
				return 0;
			}
			else if (count == 3)
			{
				GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				// luaL_checkboolean demands a real Lua boolean. Passing nil or 0 for the flag
				// raises a Lua error instead of being read as false.
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				obj.SetCurrentChannelMain(arg0, arg1);
				return 0;
			}
			else
			{
				// Any other count ends here with a Lua error naming the method, whether that is no
				// Lua arguments at all or more than two.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: GameLogic.GUI.ChatWindow.SetCurrentChannelMain");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OpenPrivateChannelWidthActorId reads two strings after the window and passes them on in
	/// stack order.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenPrivateChannelWidthActorId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.OpenPrivateChannelWidthActorId(arg0,arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SetChannelMarker takes an int and a boolean. Both are type-checked before the call, so a bad
	/// second argument stops the call before the window method runs.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetChannelMarker(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetChannelMarker(arg0,arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// CurrentChannelVirtualClick takes one int after the window. Fractions are truncated by the
	/// cast, as in SetCurrentChannel.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CurrentChannelVirtualClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.CurrentChannelVirtualClick(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SetInputableChannel takes four stack values: the window, an int, a boolean and a string.
	/// Arguments are read purely by position, so the Lua call must list them in this order.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetInputableChannel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.SetInputableChannel(arg0,arg1,arg2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// DOSend takes only the window. An extra Lua argument makes CheckArgsCount fail instead of
	/// being ignored.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DOSend(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.DOSend();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// DOReq_SendPublicMessage reads an int, a string and a boolean from indices 2 to 4. All three
	/// are checked first, so a mistyped later argument still prevents the ChatWindow call.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DOReq_SendPublicMessage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
			obj.DOReq_SendPublicMessage(arg0,arg1,arg2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SetReplaceText passes two strings straight through in stack order.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetReplaceText(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetReplaceText(arg0,arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnRecentChatActorAdd, OnRecentChatActorSelected and OnRecentChatActorRefresh share one
	/// shape: only the window is read and nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnRecentChatActorAdd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnRecentChatActorAdd();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnRecentChatActorSelected(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnRecentChatActorSelected();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnRecentChatActorRefresh(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnRecentChatActorRefresh();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// GetComponent_ChatWindow is static, so index 1 holds a GameObject, not a window. The
	/// ChatWindow returned by the static C# helper is pushed back as the single result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetComponent_ChatWindow(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// GameObject is checked with the Type overload of CheckObject, while ChatWindow
			// elsewhere uses the generic form. Both raise a Lua error when the value has the wrong
			// type.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
			GameLogic.GUI.ChatWindow o = GameLogic.GUI.ChatWindow.GetComponent_ChatWindow(arg0);
			// Returning 1 after the push tells Lua exactly one value is the call's result.
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnAddBtnClick, OnZhuangBeiBtnClick and OnBiaoQingBtnClick take only the window and return
	/// nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnAddBtnClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnAddBtnClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnZhuangBeiBtnClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnZhuangBeiBtnClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnBiaoQingBtnClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnBiaoQingBtnClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ReSetZhuangBeiViewportSize takes a single int after the window. A fractional size such as
	/// 120.6 reaches ChatWindow as 120.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReSetZhuangBeiViewportSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ReSetZhuangBeiViewportSize(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnZhuangBeiItemClick takes five stack values: the window, then one int and three strings,
	/// read strictly by position.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnZhuangBeiItemClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			string arg3 = ToLua.CheckString(L, 5);
			obj.OnZhuangBeiItemClick(arg0,arg1,arg2,arg3);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ZhuangBeiFormat is static. Its four arguments start at index 1 and its string result is
	/// pushed as the one return value, so Lua calls it as ChatWindow.ZhuangBeiFormat(n, a, b, c).
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ZhuangBeiFormat(IntPtr L)
	{
		try
		{
			// The count is 4 because there is no self slot. OnZhuangBeiItemClick takes the same
			// four kinds of value plus the window, so it checks for 5.
			ToLua.CheckArgsCount(L, 4);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			string arg2 = ToLua.CheckString(L, 3);
			string arg3 = ToLua.CheckString(L, 4);
			string o = GameLogic.GUI.ChatWindow.ZhuangBeiFormat(arg0,arg1,arg2,arg3);
			// lua_pushstring places the returned C# string on the Lua stack as a Lua string.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SendLocation takes a position and two strings after the window.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SendLocation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			// The other ChatWindow method arguments are read with Check* calls. The position is
			// read with ToLua.ToVector3, which turns the Lua value at index 2 into a
			// UnityEngine.Vector3 struct.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.SendLocation(arg0,arg1,arg2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnMoreCloseClick takes only the window and returns nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnMoreCloseClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnMoreCloseClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// SetNewMessageNum takes one int, truncated from the Lua number, so 4.0 and 4.9 both pass 4.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetNewMessageNum(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetNewMessageNum(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// NewMessageClick takes only the window and returns nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int NewMessageClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.NewMessageClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnbtnLianxiRenClick has the same shape as CloseLianXiRen2, OpenLianXiRen2,
	/// OnLianXiRenClosePannelClick and SetFirstLianXiRenItem below: only the window is checked and
	/// nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnbtnLianxiRenClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnbtnLianxiRenClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CloseLianXiRen2(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.CloseLianXiRen2();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenLianXiRen2(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OpenLianXiRen2();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnLianXiRenClosePannelClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnLianXiRenClosePannelClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetFirstLianXiRenItem(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.SetFirstLianXiRenItem();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// In OnLianXiRenItemClick the second value must be a UnityEngine.GameObject. Its type is
	/// checked before the window method runs.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnLianXiRenItemClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.OnLianXiRenItemClick(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// GetMyActorId pushes its uint result with lua_pushnumber as a Lua number. Every uint fits a
	/// double exactly, so even 4294967295 arrives unchanged.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetMyActorId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			uint o = obj.GetMyActorId();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ClearAllLianXiRen takes only the window and returns nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearAllLianXiRen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ClearAllLianXiRen();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// AddLianXiRen takes the most arguments here: six stack values. Each Lua number is cast on its
	/// own to the parameter's type, here byte, uint, int and byte.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddLianXiRen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			// The (byte) cast keeps the integer part, so 3.8 is passed as 3. Only values from 0 to
			// 255 fit the parameter's type.
			byte arg0 = (byte)LuaDLL.luaL_checknumber(L, 2);
			// The uint cast works the same way: 12345.0 passes as 12345, and only values from 0 to
			// 4294967295 fit.
			uint arg1 = (uint)LuaDLL.luaL_checknumber(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			// The int cast also truncates toward zero, so -2.7 is passed as -2.
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
			byte arg4 = (byte)LuaDLL.luaL_checknumber(L, 6);
			obj.AddLianXiRen(arg0,arg1,arg2,arg3,arg4);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// GetLianXiRen returns one string, pushed with lua_pushstring as the single result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLianXiRen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			string o = obj.GetLianXiRen();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// In EmotClick, as in OnLianXiRenItemClick, the second value must be a UnityEngine.GameObject.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EmotClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.EmotClick(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ChatGuangBoClose, ChatGuangBoOpen and ChatGuangBoBtnOk each take only the window and return
	/// nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ChatGuangBoClose(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ChatGuangBoClose();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ChatGuangBoOpen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ChatGuangBoOpen();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ChatGuangBoBtnOk(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ChatGuangBoBtnOk();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// DeleteChat takes one uint after the window, truncated from the Lua number the same way as in
	/// AddLianXiRen.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DeleteChat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			obj.DeleteChat(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OnVoiceSpeakerClick, like OnInputSpeakerClick below, takes only the window and returns
	/// nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnVoiceSpeakerClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnVoiceSpeakerClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnInputSpeakerClick(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.OnInputSpeakerClick();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ShowEntryTransition, like ShowExitTransition below, takes only the window and returns
	/// nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowEntryTransition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ShowEntryTransition();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowExitTransition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)ToLua.CheckObject<GameLogic.GUI.ChatWindow>(L, 1);
			obj.ShowExitTransition();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// op_Equality backs the __eq metamethod registered above and returns one boolean.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject performs no type check. If a value is not a Unity object, the cast to
			// UnityEngine.Object throws, and the catch reports that as a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == is used here, so a destroyed window compares equal to null
			// even while its C# reference still exists.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// get_InputField follows the pattern of every get_ callback below: index 1 is the window, the
	/// field is read, and its value is pushed as one result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_InputField(IntPtr L)
	{
		// o is declared outside the try so the catch can pass it to toluaL_exception. When index 1
		// was nil, o is still null, and the error carries the supplied "attempt to index" message.
		object o = null;

		try
		{
			// ToObject does no type test here. A wrong type fails on the cast below, a nil window
			// fails when the field is read, and both failures land in the catch.
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.InputField ret = obj.InputField;
			// Push looks up the runtime type of the value to choose its Lua metatable. It is used
			// for InputField, Text, Button and the other non-sealed types.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputField on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ButtonList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			System.Collections.Generic.List<UnityEngine.UI.Button> ret = obj.ButtonList;
			// PushSealed attaches the bindings of the declared type without inspecting the runtime
			// type, unlike Push.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ButtonList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ClearInputAfterSendOK(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// The bool reaches Lua as a plain true or false value.
			bool ret = obj.ClearInputAfterSendOK;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ClearInputAfterSendOK on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ClearReplaceTextAfterSendOK(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			bool ret = obj.ClearReplaceTextAfterSendOK;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ClearReplaceTextAfterSendOK on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TitleNameRoot(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// GameObject is a sealed Unity type, so its exact type is known and PushSealed can
			// skip the runtime lookup.
			UnityEngine.GameObject ret = obj.TitleNameRoot;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TitleNameRoot on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_InputObj(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.InputObj;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputObj on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ZhuangBeiLieBiao(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.ZhuangBeiLieBiao;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ZhuangBeiLieBiao on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BiaoQing(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.BiaoQing;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BiaoQing on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BtnLianXiRen(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.BtnLianXiRen;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BtnLianXiRen on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PannelLianXiRen(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.PannelLianXiRen;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PannelLianXiRen on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TitleNameText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Text ret = obj.TitleNameText;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TitleNameText on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_winlua(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// winlua is pushed with Push, so Lua reaches it through the bindings registered for
			// Lua.VELNOZOWindowLua.
			Lua.VELNOZOWindowLua ret = obj.winlua;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index winlua on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_LianXiRenGirdLayout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.LianXiRenGirdLayout;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LianXiRenGirdLayout on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_RecentChatActorList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// RecentChatActorList holds a GameLogic.GUI.ChatWindowActorListDelegate value, pushed
			// like the other non-sealed types.
			GameLogic.GUI.ChatWindowActorListDelegate ret = obj.RecentChatActorList;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RecentChatActorList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ScrollContent(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// RectTransform is also sealed in Unity, hence PushSealed.
			UnityEngine.RectTransform ret = obj.ScrollContent;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ScrollContent on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NewMessage(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Button ret = obj.NewMessage;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NewMessage on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NewMessageText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Text ret = obj.NewMessageText;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NewMessageText on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_LianXiRenNum(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// LianXiRenNum is a GameObject field despite its name, so Lua gets an object back, not
			// a number. The same holds for stillNum below.
			UnityEngine.GameObject ret = obj.LianXiRenNum;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LianXiRenNum on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ChatGuangBo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.ChatGuangBo;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChatGuangBo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ChatGuangBoInfo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.ChatGuangBoInfo;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChatGuangBoInfo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_stillNum(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.stillNum;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stillNum on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BtnSpeak(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.BtnSpeak;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BtnSpeak on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_InputPanel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.InputPanel;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputPanel on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VoicePannel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject ret = obj.VoicePannel;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index VoicePannel on a nil value");
		}
	}

	/// <summary>
	/// get_CurrentChannel reads the only property without a setter and pushes the int with
	/// lua_pushinteger.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CurrentChannel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			int ret = obj.CurrentChannel;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CurrentChannel on a nil value");
		}
	}

	/// <summary>
	/// set_InputField follows the pattern of every set_ callback below: index 1 is the window and
	/// index 2 the new value. The value is type-checked before the assignment, and no result is
	/// returned.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_InputField(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// CheckObject<T> raises a Lua error if the value is not an InputField, so the field
			// changes only after the check passes.
			UnityEngine.UI.InputField arg0 = (UnityEngine.UI.InputField)ToLua.CheckObject<UnityEngine.UI.InputField>(L, 2);
			obj.InputField = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputField on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ButtonList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// The value is checked with the Type overload against List<UnityEngine.UI.Button>.
			System.Collections.Generic.List<UnityEngine.UI.Button> arg0 = (System.Collections.Generic.List<UnityEngine.UI.Button>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UI.Button>));
			obj.ButtonList = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ButtonList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ClearInputAfterSendOK(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// luaL_checkboolean needs a real boolean, so win.ClearInputAfterSendOK = 1 raises an
			// error instead of storing true.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.ClearInputAfterSendOK = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ClearInputAfterSendOK on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ClearReplaceTextAfterSendOK(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.ClearReplaceTextAfterSendOK = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ClearReplaceTextAfterSendOK on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_TitleNameRoot(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// GameObject fields use the Type overload of CheckObject, matching how GameObject
			// arguments are checked in the method callbacks.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.TitleNameRoot = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TitleNameRoot on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_InputObj(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.InputObj = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputObj on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ZhuangBeiLieBiao(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.ZhuangBeiLieBiao = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ZhuangBeiLieBiao on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BiaoQing(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.BiaoQing = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BiaoQing on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BtnLianXiRen(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.BtnLianXiRen = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BtnLianXiRen on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_PannelLianXiRen(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.PannelLianXiRen = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index PannelLianXiRen on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_TitleNameText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckObject<UnityEngine.UI.Text>(L, 2);
			obj.TitleNameText = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TitleNameText on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_winlua(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// The new value must be a Lua.VELNOZOWindowLua, checked with the generic CheckObject.
			Lua.VELNOZOWindowLua arg0 = (Lua.VELNOZOWindowLua)ToLua.CheckObject<Lua.VELNOZOWindowLua>(L, 2);
			obj.winlua = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index winlua on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_LianXiRenGirdLayout(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.LianXiRenGirdLayout = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LianXiRenGirdLayout on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_RecentChatActorList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// The new value must be a GameLogic.GUI.ChatWindowActorListDelegate; any other type
			// raises a Lua error before the field is assigned.
			GameLogic.GUI.ChatWindowActorListDelegate arg0 = (GameLogic.GUI.ChatWindowActorListDelegate)ToLua.CheckObject<GameLogic.GUI.ChatWindowActorListDelegate>(L, 2);
			obj.RecentChatActorList = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RecentChatActorList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ScrollContent(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// ScrollContent accepts only a RectTransform, so a plain Transform fails the type
			// check.
			UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)ToLua.CheckObject(L, 2, typeof(UnityEngine.RectTransform));
			obj.ScrollContent = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ScrollContent on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_NewMessage(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Button arg0 = (UnityEngine.UI.Button)ToLua.CheckObject<UnityEngine.UI.Button>(L, 2);
			obj.NewMessage = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NewMessage on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_NewMessageText(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)ToLua.CheckObject<UnityEngine.UI.Text>(L, 2);
			obj.NewMessageText = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index NewMessageText on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_LianXiRenNum(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			// LianXiRenNum takes a GameObject, matching the type its getter pushes.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.LianXiRenNum = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LianXiRenNum on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ChatGuangBo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.ChatGuangBo = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChatGuangBo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ChatGuangBoInfo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.ChatGuangBoInfo = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ChatGuangBoInfo on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_stillNum(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.stillNum = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index stillNum on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BtnSpeak(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.BtnSpeak = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BtnSpeak on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_InputPanel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.InputPanel = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index InputPanel on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_VoicePannel(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			GameLogic.GUI.ChatWindow obj = (GameLogic.GUI.ChatWindow)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			// VoicePannel is the last settable field. CurrentChannel has no matching set_
			// callback, which keeps it read-only from Lua.
			obj.VoicePannel = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index VoicePannel on a nil value");
		}
	}
}
