/*
 * Turns Lua functions into typed C# delegates and hands C# delegates back to Lua. For each
 * delegate type there is a factory method, a Check method and a Push method. The factory returns
 * one of three delegates: a do-nothing delegate when no Lua function is given, a delegate bound to
 * a wrapper's Call method when flag is false, or one bound to CallWithSelf, built with the Lua
 * table self, when flag is true. Check asks TypeChecker whether the Lua stack slot at pos fits the
 * delegate type. Push passes a C# delegate to ToLua.Push. Every block has the same shape and
 * differs only in the delegate type and its parameters, so a change to the pattern has to be
 * repeated in each block.
 */
using System;
using LuaInterface;

public partial class DelegateFactory
{
	/// <summary>
	/// Picks the delegate by checking func first and flag second. For example, with func null and
	/// flag true the result is still the empty delegate, because the null test runs before flag is
	/// read and self is never used.
	/// </summary>
	public UnityEngine.Events.UnityAction<int, ulong, ulong> UnityEngine_Events_UnityAction_int_ulong_ulong(LuaFunction func, LuaTable self, bool flag)
	{
		// A missing Lua function yields a real delegate that ignores its arguments rather than
		// null. Callers can invoke the result without a null check: calling it with (1, 2, 3)
		// simply returns.
		if (func == null)
		{
			UnityEngine.Events.UnityAction<int, ulong, ulong> fn = delegate(int param0, ulong param1, ulong param2)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			// With flag false, only func goes to the wrapper. Any self passed in is dropped, even
			// when it is non-null.
			UnityEngine_Events_UnityAction_int_ulong_ulong_Event target = new UnityEngine_Events_UnityAction_int_ulong_ulong_Event(func);
			// The method group conversion binds the delegate to this particular wrapper instance,
			// so the wrapper lives as long as the delegate does.
			UnityEngine.Events.UnityAction<int, ulong, ulong> d = target.Call;
			// Stores the MethodInfo of the bound method, here Call, on the wrapper. This can only
			// happen after the delegate exists, because d.Method is read from it.
			target.method = d.Method;
			return d;
		}
		else
		{
			// With flag true, the wrapper also receives self and the delegate binds to
			// CallWithSelf. Nothing here checks self for null.
			UnityEngine_Events_UnityAction_int_ulong_ulong_Event target = new UnityEngine_Events_UnityAction_int_ulong_ulong_Event(func,self);
			UnityEngine.Events.UnityAction<int, ulong, ulong> d = target.CallWithSelf;
			// Records CallWithSelf's MethodInfo, so the wrapper's method field always matches the
			// branch that built the delegate.
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// L is the native Lua state handle and pos is a stack index in it. The result depends entirely
	/// on TypeChecker's rules for this delegate type.
	/// </summary>
	bool Check_UnityEngine_Events_UnityAction_int_ulong_ulong(IntPtr L, int pos)
	{
		// typeof gives the closed generic type UnityAction<int, ulong, ulong>. A delegate with the
		// same parameter list but a different generic type is a different Type.
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<int, ulong, ulong>), L, pos);
	}

	void Push_UnityEngine_Events_UnityAction_int_ulong_ulong(IntPtr L, UnityEngine.Events.UnityAction<int, ulong, ulong> o)
	{
        // There is no delegate-specific logic here; the general ToLua.Push overload decides how
        // the delegate is represented on the Lua stack.
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Same three-way choice for the asset-load callback closed over SpriteAnimation. Its first
	/// parameter is an object array and its second is the SpriteAnimation.
	/// </summary>
	public Loaders.LoadAssetCallback<SpriteAnimation> Loaders_LoadAssetCallback_SpriteAnimation(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The no-op accepts both an object array and a SpriteAnimation and ignores them,
			// including a null array.
			Loaders.LoadAssetCallback<SpriteAnimation> fn = delegate(object[] param0, SpriteAnimation param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Loaders_LoadAssetCallback_SpriteAnimation_Event target = new Loaders_LoadAssetCallback_SpriteAnimation_Event(func);
			Loaders.LoadAssetCallback<SpriteAnimation> d = target.Call;
			// The same MethodInfo bookkeeping as in every other block.
			target.method = d.Method;
			return d;
		}
		else
		{
			Loaders_LoadAssetCallback_SpriteAnimation_Event target = new Loaders_LoadAssetCallback_SpriteAnimation_Event(func,self);
			Loaders.LoadAssetCallback<SpriteAnimation> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Loaders_LoadAssetCallback_SpriteAnimation(IntPtr L, int pos)
	{
		// Checks against LoadAssetCallback<SpriteAnimation> specifically. A callback type closed
		// over another asset type would need its own factory, Check and Push block.
		return TypeChecker.CheckDelegateType(typeof(Loaders.LoadAssetCallback<SpriteAnimation>), L, pos);
	}

	void Push_Loaders_LoadAssetCallback_SpriteAnimation(IntPtr L, Loaders.LoadAssetCallback<SpriteAnimation> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the download callback, which takes two ints followed by two strings.
	/// </summary>
	public Helpers.ResourceHelper.OnDownloadCallback Helpers_ResourceHelper_OnDownloadCallback(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Ignores all four arguments when no Lua function is supplied.
			Helpers.ResourceHelper.OnDownloadCallback fn = delegate(int param0, int param1, string param2, string param3)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Helpers_ResourceHelper_OnDownloadCallback_Event target = new Helpers_ResourceHelper_OnDownloadCallback_Event(func);
			Helpers.ResourceHelper.OnDownloadCallback d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			// func and self both go to the wrapper, matching the two-argument constructor used by
			// every flag-true branch in this file.
			Helpers_ResourceHelper_OnDownloadCallback_Event target = new Helpers_ResourceHelper_OnDownloadCallback_Event(func,self);
			Helpers.ResourceHelper.OnDownloadCallback d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Helpers_ResourceHelper_OnDownloadCallback(IntPtr L, int pos)
	{
		// Goes through the shared TypeChecker call like every Check method here.
		return TypeChecker.CheckDelegateType(typeof(Helpers.ResourceHelper.OnDownloadCallback), L, pos);
	}

	void Push_Helpers_ResourceHelper_OnDownloadCallback(IntPtr L, Helpers.ResourceHelper.OnDownloadCallback o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for System.Action&lt;int, int&gt;. Another delegate type with two int parameters,
	/// such as PlayerUserSkillResponse further down, gets its own block because the delegate types
	/// differ.
	/// </summary>
	public Action<int, int> System_Action_int_int(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The empty body turns an absent Lua callback into a harmless call.
			Action<int, int> fn = delegate(int param0, int param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			System_Action_int_int_Event target = new System_Action_int_int_Event(func);
			Action<int, int> d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			// The flag-true path for Action<int, int> creates the same wrapper type as the
			// flag-false path and differs only in the constructor arguments and the bound method.
			System_Action_int_int_Event target = new System_Action_int_int_Event(func,self);
			Action<int, int> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_System_Action_int_int(IntPtr L, int pos)
	{
		// Checks only Action<int, int>. Other two-int delegate types are checked by their own
		// methods.
		return TypeChecker.CheckDelegateType(typeof(Action<int, int>), L, pos);
	}

	void Push_System_Action_int_int(IntPtr L, Action<int, int> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the HTTP-received callback, with parameters int, bool, int and string in that
	/// order.
	/// </summary>
	public Helpers.ResourceHelper.OnHttpReceivedCallback Helpers_ResourceHelper_OnHttpReceivedCallback(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The no-op delegate must list exactly the delegate's parameters, because an anonymous
			// method with a parameter list has to match it.
			Helpers.ResourceHelper.OnHttpReceivedCallback fn = delegate(int param0, bool param1, int param2, string param3)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Helpers_ResourceHelper_OnHttpReceivedCallback_Event target = new Helpers_ResourceHelper_OnHttpReceivedCallback_Event(func);
			Helpers.ResourceHelper.OnHttpReceivedCallback d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			// As in the other blocks, self goes only to this two-argument constructor.
			Helpers_ResourceHelper_OnHttpReceivedCallback_Event target = new Helpers_ResourceHelper_OnHttpReceivedCallback_Event(func,self);
			Helpers.ResourceHelper.OnHttpReceivedCallback d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Helpers_ResourceHelper_OnHttpReceivedCallback(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Helpers.ResourceHelper.OnHttpReceivedCallback), L, pos);
	}

	void Push_Helpers_ResourceHelper_OnHttpReceivedCallback(IntPtr L, Helpers.ResourceHelper.OnHttpReceivedCallback o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for Action&lt;float, string, float&gt;. Its first and last parameters share a type
	/// but stay distinct positions.
	/// </summary>
	public Action<float, string, float> System_Action_float_string_float(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Takes no action for any float or string values, including a null string.
			Action<float, string, float> fn = delegate(float param0, string param1, float param2)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			System_Action_float_string_float_Event target = new System_Action_float_string_float_Event(func);
			Action<float, string, float> d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			System_Action_float_string_float_Event target = new System_Action_float_string_float_Event(func,self);
			// Binds to CallWithSelf on a wrapper that holds both func and self.
			Action<float, string, float> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_System_Action_float_string_float(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Action<float, string, float>), L, pos);
	}

	void Push_System_Action_float_string_float(IntPtr L, Action<float, string, float> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for Action&lt;string, int, int&gt;. It has the same types as the int-int-string
	/// pattern above but in a different order, so it is a separate generic instantiation.
	/// </summary>
	public Action<string, int, int> System_Action_string_int_int(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			Action<string, int, int> fn = delegate(string param0, int param1, int param2)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			System_Action_string_int_int_Event target = new System_Action_string_int_int_Event(func);
			Action<string, int, int> d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			System_Action_string_int_int_Event target = new System_Action_string_int_int_Event(func,self);
			Action<string, int, int> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_System_Action_string_int_int(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Action<string, int, int>), L, pos);
	}

	void Push_System_Action_string_int_int(IntPtr L, Action<string, int, int> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for Action&lt;string, int&gt;, which has one fewer int than the previous block and
	/// so needs its own wrapper type.
	/// </summary>
	public Action<string, int> System_Action_string_int(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// A null string argument is accepted and ignored.
			Action<string, int> fn = delegate(string param0, int param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			System_Action_string_int_Event target = new System_Action_string_int_Event(func);
			Action<string, int> d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			System_Action_string_int_Event target = new System_Action_string_int_Event(func,self);
			Action<string, int> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_System_Action_string_int(IntPtr L, int pos)
	{
		// Action<string, int> and Action<string, int, int> are different Types, so each has its
		// own Check.
		return TypeChecker.CheckDelegateType(typeof(Action<string, int>), L, pos);
	}

	void Push_System_Action_string_int(IntPtr L, Action<string, int> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for a UnityAction taking a single GameObject.
	/// </summary>
	public UnityEngine.Events.UnityAction<UnityEngine.GameObject> UnityEngine_Events_UnityAction_UnityEngine_GameObject(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The empty delegate never touches its GameObject argument, so a null or destroyed
			// object passed to it has no effect.
			UnityEngine.Events.UnityAction<UnityEngine.GameObject> fn = delegate(UnityEngine.GameObject param0)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event target = new UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event(func);
			UnityEngine.Events.UnityAction<UnityEngine.GameObject> d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event target = new UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event(func,self);
			UnityEngine.Events.UnityAction<UnityEngine.GameObject> d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_UnityEngine_Events_UnityAction_UnityEngine_GameObject(IntPtr L, int pos)
	{
		// Checks the closed type UnityAction<GameObject>.
		return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<UnityEngine.GameObject>), L, pos);
	}

	void Push_UnityEngine_Events_UnityAction_UnityEngine_GameObject(IntPtr L, UnityEngine.Events.UnityAction<UnityEngine.GameObject> o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the drop-pickup delegate, with a byte followed by a long.
	/// </summary>
	public Framework.DropObjectInterface.OnRecvDropObjectPickup Framework_DropObjectInterface_OnRecvDropObjectPickup(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Ignores the byte and the long when func is null.
			Framework.DropObjectInterface.OnRecvDropObjectPickup fn = delegate(byte param0, long param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_DropObjectInterface_OnRecvDropObjectPickup_Event target = new Framework_DropObjectInterface_OnRecvDropObjectPickup_Event(func);
			Framework.DropObjectInterface.OnRecvDropObjectPickup d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			// Same flag-true construction, with self passed to the wrapper.
			Framework_DropObjectInterface_OnRecvDropObjectPickup_Event target = new Framework_DropObjectInterface_OnRecvDropObjectPickup_Event(func,self);
			Framework.DropObjectInterface.OnRecvDropObjectPickup d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_DropObjectInterface_OnRecvDropObjectPickup(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.DropObjectInterface.OnRecvDropObjectPickup), L, pos);
	}

	void Push_Framework_DropObjectInterface_OnRecvDropObjectPickup(IntPtr L, Framework.DropObjectInterface.OnRecvDropObjectPickup o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the playback delegate, whose single parameter is a Playback value.
	/// </summary>
	public Framework.MovieAnimationStage.PlaybackDelegate Framework_MovieAnimationStage_PlaybackDelegate(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The parameter has the type Framework.MovieAnimationStage.Playback, as the delegate
			// requires.
			Framework.MovieAnimationStage.PlaybackDelegate fn = delegate(Framework.MovieAnimationStage.Playback param0)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_MovieAnimationStage_PlaybackDelegate_Event target = new Framework_MovieAnimationStage_PlaybackDelegate_Event(func);
			Framework.MovieAnimationStage.PlaybackDelegate d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_MovieAnimationStage_PlaybackDelegate_Event target = new Framework_MovieAnimationStage_PlaybackDelegate_Event(func,self);
			Framework.MovieAnimationStage.PlaybackDelegate d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_MovieAnimationStage_PlaybackDelegate(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.MovieAnimationStage.PlaybackDelegate), L, pos);
	}

	void Push_Framework_MovieAnimationStage_PlaybackDelegate(IntPtr L, Framework.MovieAnimationStage.PlaybackDelegate o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the parameterless VoidDelegate. Its no-op is an empty delegate with an empty
	/// parameter list.
	/// </summary>
	public Framework.MovieAnimationStage.VoidDelegate Framework_MovieAnimationStage_VoidDelegate(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// With no parameters, this empty delegate is a pure no-op.
			Framework.MovieAnimationStage.VoidDelegate fn = delegate()
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_MovieAnimationStage_VoidDelegate_Event target = new Framework_MovieAnimationStage_VoidDelegate_Event(func);
			Framework.MovieAnimationStage.VoidDelegate d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_MovieAnimationStage_VoidDelegate_Event target = new Framework_MovieAnimationStage_VoidDelegate_Event(func,self);
			// Even with no arguments, the flag-true path still supplies self through CallWithSelf.
			Framework.MovieAnimationStage.VoidDelegate d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_MovieAnimationStage_VoidDelegate(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.MovieAnimationStage.VoidDelegate), L, pos);
	}

	void Push_Framework_MovieAnimationStage_VoidDelegate(IntPtr L, Framework.MovieAnimationStage.VoidDelegate o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the system-message callback, taking one Framework.SystemMessage.
	/// </summary>
	public Framework.ChatInterface.OnRecvSystemMessage Framework_ChatInterface_OnRecvSystemMessage(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Ignores the message, including null.
			Framework.ChatInterface.OnRecvSystemMessage fn = delegate(Framework.SystemMessage param0)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_ChatInterface_OnRecvSystemMessage_Event target = new Framework_ChatInterface_OnRecvSystemMessage_Event(func);
			Framework.ChatInterface.OnRecvSystemMessage d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_ChatInterface_OnRecvSystemMessage_Event target = new Framework_ChatInterface_OnRecvSystemMessage_Event(func,self);
			Framework.ChatInterface.OnRecvSystemMessage d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_ChatInterface_OnRecvSystemMessage(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.ChatInterface.OnRecvSystemMessage), L, pos);
	}

	void Push_Framework_ChatInterface_OnRecvSystemMessage(IntPtr L, Framework.ChatInterface.OnRecvSystemMessage o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the public-chat callback, taking one Framework.ChatStruct.
	/// </summary>
	public Framework.ChatInterface.OnRecvPublicChatStruct Framework_ChatInterface_OnRecvPublicChatStruct(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			Framework.ChatInterface.OnRecvPublicChatStruct fn = delegate(Framework.ChatStruct param0)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_ChatInterface_OnRecvPublicChatStruct_Event target = new Framework_ChatInterface_OnRecvPublicChatStruct_Event(func);
			Framework.ChatInterface.OnRecvPublicChatStruct d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_ChatInterface_OnRecvPublicChatStruct_Event target = new Framework_ChatInterface_OnRecvPublicChatStruct_Event(func,self);
			// Binds CallWithSelf, so the wrapper holds both func and self.
			Framework.ChatInterface.OnRecvPublicChatStruct d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_ChatInterface_OnRecvPublicChatStruct(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.ChatInterface.OnRecvPublicChatStruct), L, pos);
	}

	void Push_Framework_ChatInterface_OnRecvPublicChatStruct(IntPtr L, Framework.ChatInterface.OnRecvPublicChatStruct o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for PlayerUserSkillRequest, which takes a single int.
	/// </summary>
	public Framework.SkillInterface.PlayerUserSkillRequest Framework_SkillInterface_PlayerUserSkillRequest(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The one int argument is ignored when no Lua function is given.
			Framework.SkillInterface.PlayerUserSkillRequest fn = delegate(int param0)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_SkillInterface_PlayerUserSkillRequest_Event target = new Framework_SkillInterface_PlayerUserSkillRequest_Event(func);
			Framework.SkillInterface.PlayerUserSkillRequest d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_SkillInterface_PlayerUserSkillRequest_Event target = new Framework_SkillInterface_PlayerUserSkillRequest_Event(func,self);
			Framework.SkillInterface.PlayerUserSkillRequest d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_SkillInterface_PlayerUserSkillRequest(IntPtr L, int pos)
	{
		return TypeChecker.CheckDelegateType(typeof(Framework.SkillInterface.PlayerUserSkillRequest), L, pos);
	}

	void Push_Framework_SkillInterface_PlayerUserSkillRequest(IntPtr L, Framework.SkillInterface.PlayerUserSkillRequest o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for PlayerUserSkillResponse, with two ints. It has the same parameter list as
	/// Action&lt;int, int&gt; but is a distinct delegate type.
	/// </summary>
	public Framework.SkillInterface.PlayerUserSkillResponse Framework_SkillInterface_PlayerUserSkillResponse(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			Framework.SkillInterface.PlayerUserSkillResponse fn = delegate(int param0, int param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_SkillInterface_PlayerUserSkillResponse_Event target = new Framework_SkillInterface_PlayerUserSkillResponse_Event(func);
			Framework.SkillInterface.PlayerUserSkillResponse d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_SkillInterface_PlayerUserSkillResponse_Event target = new Framework_SkillInterface_PlayerUserSkillResponse_Event(func,self);
			Framework.SkillInterface.PlayerUserSkillResponse d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_SkillInterface_PlayerUserSkillResponse(IntPtr L, int pos)
	{
		// Checks PlayerUserSkillResponse itself, not Action<int, int>, even though the parameters
		// match.
		return TypeChecker.CheckDelegateType(typeof(Framework.SkillInterface.PlayerUserSkillResponse), L, pos);
	}

	void Push_Framework_SkillInterface_PlayerUserSkillResponse(IntPtr L, Framework.SkillInterface.PlayerUserSkillResponse o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for EntityUserSkillRequest, taking a long and then an int.
	/// </summary>
	public Framework.SkillInterface.EntityUserSkillRequest Framework_SkillInterface_EntityUserSkillRequest(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Takes no action for the long and int arguments.
			Framework.SkillInterface.EntityUserSkillRequest fn = delegate(long param0, int param1)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_SkillInterface_EntityUserSkillRequest_Event target = new Framework_SkillInterface_EntityUserSkillRequest_Event(func);
			Framework.SkillInterface.EntityUserSkillRequest d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			Framework_SkillInterface_EntityUserSkillRequest_Event target = new Framework_SkillInterface_EntityUserSkillRequest_Event(func,self);
			Framework.SkillInterface.EntityUserSkillRequest d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_SkillInterface_EntityUserSkillRequest(IntPtr L, int pos)
	{
		// The same TypeChecker call as the other blocks, applied to EntityUserSkillRequest.
		return TypeChecker.CheckDelegateType(typeof(Framework.SkillInterface.EntityUserSkillRequest), L, pos);
	}

	void Push_Framework_SkillInterface_EntityUserSkillRequest(IntPtr L, Framework.SkillInterface.EntityUserSkillRequest o)
	{
        ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for EntityUserSkillResponse, taking a long, an int and a byte. It adds a trailing
	/// byte to the request's parameters.
	/// </summary>
	public Framework.SkillInterface.EntityUserSkillResponse Framework_SkillInterface_EntityUserSkillResponse(LuaFunction func, LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Empty body for all three parameters.
			Framework.SkillInterface.EntityUserSkillResponse fn = delegate(long param0, int param1, byte param2)
			{
			};

			return fn;
		}
		else if (!flag)
		{
			Framework_SkillInterface_EntityUserSkillResponse_Event target = new Framework_SkillInterface_EntityUserSkillResponse_Event(func);
			Framework.SkillInterface.EntityUserSkillResponse d = target.Call;
			target.method = d.Method;
			return d;
		}
		else
		{
			// The final flag-true branch follows the same pattern: a two-argument wrapper,
			// CallWithSelf, then recording the MethodInfo.
			Framework_SkillInterface_EntityUserSkillResponse_Event target = new Framework_SkillInterface_EntityUserSkillResponse_Event(func,self);
			Framework.SkillInterface.EntityUserSkillResponse d = target.CallWithSelf;
			target.method = d.Method;
			return d;
		}
	}

	bool Check_Framework_SkillInterface_EntityUserSkillResponse(IntPtr L, int pos)
	{
		// Checks EntityUserSkillResponse. A Lua value accepted here is one TypeChecker considers
		// compatible with this exact delegate type.
		return TypeChecker.CheckDelegateType(typeof(Framework.SkillInterface.EntityUserSkillResponse), L, pos);
	}

	void Push_Framework_SkillInterface_EntityUserSkillResponse(IntPtr L, Framework.SkillInterface.EntityUserSkillResponse o)
	{
        // As with every Push method here, this passes the delegate unchanged to ToLua.Push,
        // including a null o.
        ToLua.Push(L, o);
	}
}
