public partial class DelegateFactory
{
	/// <summary>
	/// Hands the UnityAction&lt;string, string&gt; to LuaInterface.ToLua.Push together with the
	/// native Lua state handle L; nothing is checked or converted here, so o reaches ToLua.Push
	/// exactly as given, null included.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_string_string(System.IntPtr L, UnityEngine.Events.UnityAction<string, string> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Builds a System.Action&lt;string, string&gt; that forwards to a Lua function. There are
	/// three outcomes: a null func gives a do-nothing delegate, flag false binds the delegate to
	/// the wrapper's Call and ignores self, and flag true passes self to the wrapper and binds
	/// CallWithSelf. Each call creates a new wrapper and a new delegate, so two calls with the same
	/// func return different delegate objects.
	/// </summary>
	public System.Action<string, string> System_Action_string_string(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		// A null func returns before flag or self are read, so both are ignored in this case and
		// the caller still receives a non-null delegate.
		if (func == null)
		{
			// The empty body discards both strings, so invoking the result has no effect.
			System.Action<string, string> dummy = delegate(string param0, string param1)
			{
			};

			return dummy;
		}

		// flag false means the wrapper is constructed from func alone, which matches the Call
		// entry point that takes no self table.
		if (!flag)
		{
			DelegateFactory.System_Action_string_string_Event target = new DelegateFactory.System_Action_string_string_Event(func);
			System.Action<string, string> d = new System.Action<string, string>(target.Call);
			// Stores the MethodInfo of the bound entry point (Call here) on the wrapper. It is
			// read back from the finished delegate, so this step has to follow the delegate's
			// construction.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true means the wrapper also receives self and the delegate targets CallWithSelf
			// instead of Call; self is used only on this path.
			DelegateFactory.System_Action_string_string_Event target = new DelegateFactory.System_Action_string_string_Event(func, self);
			System.Action<string, string> d = new System.Action<string, string>(target.CallWithSelf);
			// The same recording step as the other branch, but here d.Method reports CallWithSelf,
			// so the stored MethodInfo tells which of the two entry points the delegate uses.
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Returns whatever LuaInterface.TypeChecker.CheckDelegateType reports for the value at stack
	/// index pos of state L, measured against Action&lt;string, string&gt;. The two-string type is
	/// distinct from Action&lt;string&gt;, so each arity has its own check.
	/// </summary>
	private bool Check_System_Action_string_string(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(System.Action<string, string>), L, pos);
	}

	/// <summary>
	/// Forwards the Action&lt;string, string&gt; and the state handle to ToLua.Push unchanged; this
	/// is the Action counterpart of the UnityAction pusher above, since the two delegate types
	/// differ even with identical parameters.
	/// </summary>
	private void Push_System_Action_string_string(System.IntPtr L, System.Action<string, string> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Single-string counterpart of the factory above, using the System_Action_string_Event
	/// wrapper. A null func yields a no-op, flag false yields a Call-bound delegate, and flag true
	/// yields a CallWithSelf-bound delegate that also carries self.
	/// </summary>
	public System.Action<string> System_Action_string(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The one string argument is ignored; calling the result does nothing.
			System.Action<string> dummy = delegate(string param0)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// Wrapper built from func only; self is not consulted on this path.
			DelegateFactory.System_Action_string_Event target = new DelegateFactory.System_Action_string_Event(func);
			System.Action<string> d = new System.Action<string>(target.Call);
			// Records the bound method after the delegate exists, as in every factory here.
			target.method = d.Method;
			return d;
		}
		else
		{
			// With flag true, self is handed to the wrapper so that CallWithSelf can use it.
			DelegateFactory.System_Action_string_Event target = new DelegateFactory.System_Action_string_Event(func, self);
			System.Action<string> d = new System.Action<string>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check against Action&lt;string&gt; for stack slot pos.
	/// </summary>
	private bool Check_System_Action_string(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(System.Action<string>), L, pos);
	}

	/// <summary>
	/// Pushes the single-string Action through ToLua.Push without any extra handling.
	/// </summary>
	private void Push_System_Action_string(System.IntPtr L, System.Action<string> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for MoveSpeedChangeCallback, whose single parameter is a float. It follows the same
	/// pattern as the other factories: a null func gives a no-op, flag false binds Call, and flag
	/// true binds CallWithSelf with self.
	/// </summary>
	public GameLogic.MovableSceneObject.MoveSpeedChangeCallback GameLogic_MovableSceneObject_MoveSpeedChangeCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The float argument is dropped; with no Lua function, a speed-change notification
			// invokes nothing.
			GameLogic.MovableSceneObject.MoveSpeedChangeCallback dummy = delegate(System.Single param0)
			{
			};
			return dummy;
		}

		if (!flag)
		{
			// flag false: the wrapper holds func only.
			DelegateFactory.GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event target = new DelegateFactory.GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event(func);
			GameLogic.MovableSceneObject.MoveSpeedChangeCallback d = new GameLogic.MovableSceneObject.MoveSpeedChangeCallback(target.Call);
			// Keeps the MethodInfo of Call on the wrapper, taken from the constructed delegate.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: self is passed to the wrapper and CallWithSelf becomes the target.
			DelegateFactory.GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event target = new DelegateFactory.GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event(func, self);
			GameLogic.MovableSceneObject.MoveSpeedChangeCallback d = new GameLogic.MovableSceneObject.MoveSpeedChangeCallback(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Checks the Lua value at pos against the nested delegate type
	/// MovableSceneObject.MoveSpeedChangeCallback.
	/// </summary>
	private bool Check_GameLogic_MovableSceneObject_MoveSpeedChangeCallback(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(GameLogic.MovableSceneObject.MoveSpeedChangeCallback), L, pos);
	}

	/// <summary>
	/// Pushes the speed-change callback with ToLua.Push.
	/// </summary>
	private void Push_GameLogic_MovableSceneObject_MoveSpeedChangeCallback(System.IntPtr L, GameLogic.MovableSceneObject.MoveSpeedChangeCallback o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for AnyCommand.UpdateCallback, which takes a Command and returns a bool. The result
	/// comes from the Lua function through the wrapper's Call or CallWithSelf, chosen by flag. A
	/// null func gives a delegate that always answers false.
	/// </summary>
	public GameState.Command.AnyCommand.UpdateCallback GameState_Command_AnyCommand_UpdateCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Unlike the void factories, this dummy has to return a value; it returns false for
			// every Command, null included, because the parameter is never read.
			GameState.Command.AnyCommand.UpdateCallback dummy = delegate(GameState.Command.Command param0)
			{
				return false;
			};

			return dummy;
		}

		if (!flag)
		{
			// Without flag, the wrapper receives only func and its Call supplies the bool result.
			DelegateFactory.GameState_Command_AnyCommand_UpdateCallback_Event target = new DelegateFactory.GameState_Command_AnyCommand_UpdateCallback_Event(func);
			GameState.Command.AnyCommand.UpdateCallback d = new GameState.Command.AnyCommand.UpdateCallback(target.Call);
			// Stores the bound MethodInfo on the wrapper after the delegate is built.
			target.method = d.Method;
			return d;
		}
		else
		{
			// With flag, self goes to the wrapper and CallWithSelf produces the returned bool.
			DelegateFactory.GameState_Command_AnyCommand_UpdateCallback_Event target = new DelegateFactory.GameState_Command_AnyCommand_UpdateCallback_Event(func, self);
			GameState.Command.AnyCommand.UpdateCallback d = new GameState.Command.AnyCommand.UpdateCallback(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for UpdateCallback at stack index pos; the answer comes from TypeChecker alone.
	/// </summary>
	private bool Check_GameState_Command_AnyCommand_UpdateCallback(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(GameState.Command.AnyCommand.UpdateCallback), L, pos);
	}

	/// <summary>
	/// Passes the update callback to ToLua.Push with the state handle L.
	/// </summary>
	private void Push_GameState_Command_AnyCommand_UpdateCallback(System.IntPtr L, GameState.Command.AnyCommand.UpdateCallback o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the parameterless AnyCommand.CompleteCallback. It uses the same three-way
	/// choice: a no-op for a null func, Call for flag false, and CallWithSelf with self for flag
	/// true.
	/// </summary>
	public GameState.Command.AnyCommand.CompleteCallback GameState_Command_AnyCommand_CompleteCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The callback takes no arguments and returns nothing, so the dummy is an empty
			// parameterless body.
			GameState.Command.AnyCommand.CompleteCallback dummy = delegate()
			{
			};
			return dummy;
		}

		if (!flag)
		{
			// flag false: a func-only wrapper.
			DelegateFactory.GameState_Command_AnyCommand_CompleteCallback_Event target = new DelegateFactory.GameState_Command_AnyCommand_CompleteCallback_Event(func);
			GameState.Command.AnyCommand.CompleteCallback d = new GameState.Command.AnyCommand.CompleteCallback(target.Call);
			// The MethodInfo is read from the delegate just created and saved on the wrapper.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: the wrapper is given self as well.
			DelegateFactory.GameState_Command_AnyCommand_CompleteCallback_Event target = new DelegateFactory.GameState_Command_AnyCommand_CompleteCallback_Event(func, self);
			GameState.Command.AnyCommand.CompleteCallback d = new GameState.Command.AnyCommand.CompleteCallback(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for CompleteCallback at pos.
	/// </summary>
	private bool Check_GameState_Command_AnyCommand_CompleteCallback(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(GameState.Command.AnyCommand.CompleteCallback), L, pos);
	}

	/// <summary>
	/// Pushes the completion callback via ToLua.Push.
	/// </summary>
	private void Push_GameState_Command_AnyCommand_CompleteCallback(System.IntPtr L, GameState.Command.AnyCommand.CompleteCallback o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for PlayerAvatar.EntityFilter, which maps a Creature to a bool. Lua supplies the
	/// verdict through Call or CallWithSelf, depending on flag. A null func produces a filter that
	/// returns false for every input.
	/// </summary>
	public GameLogic.PlayerAvatar.EntityFilter GameLogic_PlayerAvatar_EntityFilter(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The constant false result means that, with no Lua function, this filter never
			// returns true for any Creature.
			GameLogic.PlayerAvatar.EntityFilter dummy = delegate(GameLogic.Creature param0)
			{
				return false;
			};

			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper; Call produces the bool.
			DelegateFactory.GameLogic_PlayerAvatar_EntityFilter_Event target = new DelegateFactory.GameLogic_PlayerAvatar_EntityFilter_Event(func);
			GameLogic.PlayerAvatar.EntityFilter d = new GameLogic.PlayerAvatar.EntityFilter(target.Call);
			// Saves the bound method's MethodInfo on the wrapper.
			target.method = d.Method;
			return d;
		}
		else
		{
			// With flag set, self is handed over and CallWithSelf computes the result.
			DelegateFactory.GameLogic_PlayerAvatar_EntityFilter_Event target = new DelegateFactory.GameLogic_PlayerAvatar_EntityFilter_Event(func, self);
			GameLogic.PlayerAvatar.EntityFilter d = new GameLogic.PlayerAvatar.EntityFilter(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Checks the stack value against EntityFilter.
	/// </summary>
	private bool Check_GameLogic_PlayerAvatar_EntityFilter(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(GameLogic.PlayerAvatar.EntityFilter), L, pos);
	}

	/// <summary>
	/// Forwards the filter delegate to ToLua.Push.
	/// </summary>
	private void Push_GameLogic_PlayerAvatar_EntityFilter(System.IntPtr L, GameLogic.PlayerAvatar.EntityFilter o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for LoadAssetRefCallback closed over GameObject, whose parameters are an object
	/// array, the GameObject and an IAssetRef. Each closed generic form is its own delegate type,
	/// so the Sprite form further down needs a separate factory and wrapper.
	/// </summary>
	public Loaders.LoadAssetRefCallback<UnityEngine.GameObject> Loaders_LoadAssetRefCallback_UnityEngine_GameObject(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// All three arguments are ignored; with no Lua function, a completed load notifies
			// nothing.
			Loaders.LoadAssetRefCallback<UnityEngine.GameObject> dummy = delegate(System.Object[] param0, UnityEngine.GameObject param1, Loaders.IAssetRef param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: the GameObject-specific wrapper is built from func only.
			DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event target = new DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event(func);
			Loaders.LoadAssetRefCallback<UnityEngine.GameObject> d = new Loaders.LoadAssetRefCallback<UnityEngine.GameObject>(target.Call);
			// Records Call's MethodInfo once the delegate exists.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: the wrapper also keeps self, and CallWithSelf is bound.
			DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event target = new DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event(func, self);
			Loaders.LoadAssetRefCallback<UnityEngine.GameObject> d = new Loaders.LoadAssetRefCallback<UnityEngine.GameObject>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// typeof names the closed type LoadAssetRefCallback&lt;GameObject&gt;, so this check is
	/// separate from the Sprite check even though both come from the same generic delegate.
	/// </summary>
	private bool Check_Loaders_LoadAssetRefCallback_UnityEngine_GameObject(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Loaders.LoadAssetRefCallback<UnityEngine.GameObject>), L, pos);
	}

	/// <summary>
	/// Pushes the GameObject asset-ref callback via ToLua.Push.
	/// </summary>
	private void Push_Loaders_LoadAssetRefCallback_UnityEngine_GameObject(System.IntPtr L, Loaders.LoadAssetRefCallback<UnityEngine.GameObject> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for the parameterless Loaders.NeedDownloadCallback. A null func gives an empty
	/// delegate; otherwise flag selects Call with func alone, or CallWithSelf with func and self.
	/// </summary>
	public Loaders.NeedDownloadCallback Loaders_NeedDownloadCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// With no parameters and no return value, the fallback is an empty body.
			Loaders.NeedDownloadCallback dummy = delegate()
			{
			};
			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper for the flag-false path.
			DelegateFactory.Loaders_NeedDownloadCallback_Event target = new DelegateFactory.Loaders_NeedDownloadCallback_Event(func);
			Loaders.NeedDownloadCallback d = new Loaders.NeedDownloadCallback(target.Call);
			// Stores the delegate's MethodInfo on the wrapper.
			target.method = d.Method;
			return d;
		}
		else
		{
			// The self-carrying wrapper for the flag-true path.
			DelegateFactory.Loaders_NeedDownloadCallback_Event target = new DelegateFactory.Loaders_NeedDownloadCallback_Event(func, self);
			Loaders.NeedDownloadCallback d = new Loaders.NeedDownloadCallback(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for NeedDownloadCallback at pos.
	/// </summary>
	private bool Check_Loaders_NeedDownloadCallback(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Loaders.NeedDownloadCallback), L, pos);
	}

	/// <summary>
	/// Forwards the download callback to ToLua.Push.
	/// </summary>
	private void Push_Loaders_NeedDownloadCallback(System.IntPtr L, Loaders.NeedDownloadCallback o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Sprite instantiation of LoadAssetRefCallback. It has the same structure as the GameObject
	/// version but uses its own wrapper type, because the delegate's second parameter is a Sprite.
	/// </summary>
	public Loaders.LoadAssetRefCallback<UnityEngine.Sprite> Loaders_LoadAssetRefCallback_UnityEngine_Sprite(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The no-op fallback accepts the object array, the Sprite and the IAssetRef and
			// ignores all three.
			Loaders.LoadAssetRefCallback<UnityEngine.Sprite> dummy = delegate(System.Object[] param0, UnityEngine.Sprite param1, Loaders.IAssetRef param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: the Sprite wrapper is constructed from func only.
			DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event target = new DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event(func);
			Loaders.LoadAssetRefCallback<UnityEngine.Sprite> d = new Loaders.LoadAssetRefCallback<UnityEngine.Sprite>(target.Call);
			// Saves Call's MethodInfo after the delegate is created.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: self is stored on the wrapper and CallWithSelf is bound.
			DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event target = new DelegateFactory.Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event(func, self);
			Loaders.LoadAssetRefCallback<UnityEngine.Sprite> d = new Loaders.LoadAssetRefCallback<UnityEngine.Sprite>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// The check uses the Sprite-closed type, so a value that passes only the GameObject check is
	/// not assumed to pass this one.
	/// </summary>
	private bool Check_Loaders_LoadAssetRefCallback_UnityEngine_Sprite(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Loaders.LoadAssetRefCallback<UnityEngine.Sprite>), L, pos);
	}

	/// <summary>
	/// Pushes the Sprite asset-ref callback through ToLua.Push.
	/// </summary>
	private void Push_Loaders_LoadAssetRefCallback_UnityEngine_Sprite(System.IntPtr L, Loaders.LoadAssetRefCallback<UnityEngine.Sprite> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for LoadSpawnPoolCallback, which takes an object array and a PoolSystem.PooledAsset.
	/// It uses the same null, flag-false and flag-true branches as the loaders above.
	/// </summary>
	public Loaders.LoadSpawnPoolCallback Loaders_LoadSpawnPoolCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Both arguments are discarded by the fallback.
			Loaders.LoadSpawnPoolCallback dummy = delegate(System.Object[] param0, PoolSystem.PooledAsset param1)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper, bound through Call.
			DelegateFactory.Loaders_LoadSpawnPoolCallback_Event target = new DelegateFactory.Loaders_LoadSpawnPoolCallback_Event(func);
			Loaders.LoadSpawnPoolCallback d = new Loaders.LoadSpawnPoolCallback(target.Call);
			// Records the bound MethodInfo on the wrapper.
			target.method = d.Method;
			return d;
		}
		else
		{
			// A wrapper with self, bound through CallWithSelf.
			DelegateFactory.Loaders_LoadSpawnPoolCallback_Event target = new DelegateFactory.Loaders_LoadSpawnPoolCallback_Event(func, self);
			Loaders.LoadSpawnPoolCallback d = new Loaders.LoadSpawnPoolCallback(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check against LoadSpawnPoolCallback.
	/// </summary>
	private bool Check_Loaders_LoadSpawnPoolCallback(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Loaders.LoadSpawnPoolCallback), L, pos);
	}

	/// <summary>
	/// Pushes the spawn-pool callback via ToLua.Push.
	/// </summary>
	private void Push_Loaders_LoadSpawnPoolCallback(System.IntPtr L, Loaders.LoadSpawnPoolCallback o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for LoadAssetCallback over GameObject. It differs from LoadAssetRefCallback in
	/// having no IAssetRef parameter, so it is a separate delegate type with its own wrapper and
	/// check.
	/// </summary>
	public Loaders.LoadAssetCallback<UnityEngine.GameObject> Loaders_LoadAssetCallback_UnityEngine_GameObject(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The fallback takes two arguments, the object array and the GameObject, and ignores
			// both.
			Loaders.LoadAssetCallback<UnityEngine.GameObject> dummy = delegate(System.Object[] param0, UnityEngine.GameObject param1)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: a wrapper from func alone.
			DelegateFactory.Loaders_LoadAssetCallback_UnityEngine_GameObject_Event target = new DelegateFactory.Loaders_LoadAssetCallback_UnityEngine_GameObject_Event(func);
			Loaders.LoadAssetCallback<UnityEngine.GameObject> d = new Loaders.LoadAssetCallback<UnityEngine.GameObject>(target.Call);
			// Stores Call's MethodInfo after the delegate is built.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: self is added and CallWithSelf is targeted.
			DelegateFactory.Loaders_LoadAssetCallback_UnityEngine_GameObject_Event target = new DelegateFactory.Loaders_LoadAssetCallback_UnityEngine_GameObject_Event(func, self);
			Loaders.LoadAssetCallback<UnityEngine.GameObject> d = new Loaders.LoadAssetCallback<UnityEngine.GameObject>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Checks against the closed LoadAssetCallback&lt;GameObject&gt; type.
	/// </summary>
	private bool Check_Loaders_LoadAssetCallback_UnityEngine_GameObject(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Loaders.LoadAssetCallback<UnityEngine.GameObject>), L, pos);
	}

	/// <summary>
	/// Forwards the asset callback to ToLua.Push.
	/// </summary>
	private void Push_Loaders_LoadAssetCallback_UnityEngine_GameObject(System.IntPtr L, Loaders.LoadAssetCallback<UnityEngine.GameObject> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for GameInterface.PlayerUserSkillRequest, which takes one int. A null func gives a
	/// no-op; otherwise flag decides between Call and CallWithSelf, and only the latter involves
	/// self.
	/// </summary>
	public Framework.GameInterface.PlayerUserSkillRequest Framework_GameInterface_PlayerUserSkillRequest(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The int argument is ignored by the fallback.
			Framework.GameInterface.PlayerUserSkillRequest dummy = delegate(System.Int32 param0)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false path: the wrapper holds func only.
			DelegateFactory.Framework_GameInterface_PlayerUserSkillRequest_Event target = new DelegateFactory.Framework_GameInterface_PlayerUserSkillRequest_Event(func);
			Framework.GameInterface.PlayerUserSkillRequest d = new Framework.GameInterface.PlayerUserSkillRequest(target.Call);
			// Records the MethodInfo of the bound method on the wrapper.
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true path: the wrapper also holds self.
			DelegateFactory.Framework_GameInterface_PlayerUserSkillRequest_Event target = new DelegateFactory.Framework_GameInterface_PlayerUserSkillRequest_Event(func, self);
			Framework.GameInterface.PlayerUserSkillRequest d = new Framework.GameInterface.PlayerUserSkillRequest(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for PlayerUserSkillRequest.
	/// </summary>
	private bool Check_Framework_GameInterface_PlayerUserSkillRequest(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Framework.GameInterface.PlayerUserSkillRequest), L, pos);
	}

	/// <summary>
	/// Pushes the request delegate with ToLua.Push.
	/// </summary>
	private void Push_Framework_GameInterface_PlayerUserSkillRequest(System.IntPtr L, Framework.GameInterface.PlayerUserSkillRequest o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for PlayerUserSkillResponse, which takes two ints. It follows the same pattern and
	/// uses a wrapper type of its own.
	/// </summary>
	public Framework.GameInterface.PlayerUserSkillResponse Framework_GameInterface_PlayerUserSkillResponse(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// Both int arguments are dropped by the fallback.
			Framework.GameInterface.PlayerUserSkillResponse dummy = delegate(System.Int32 param0, System.Int32 param1)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper bound through Call.
			DelegateFactory.Framework_GameInterface_PlayerUserSkillResponse_Event target = new DelegateFactory.Framework_GameInterface_PlayerUserSkillResponse_Event(func);
			Framework.GameInterface.PlayerUserSkillResponse d = new Framework.GameInterface.PlayerUserSkillResponse(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// A wrapper with self, bound through CallWithSelf.
			DelegateFactory.Framework_GameInterface_PlayerUserSkillResponse_Event target = new DelegateFactory.Framework_GameInterface_PlayerUserSkillResponse_Event(func, self);
			Framework.GameInterface.PlayerUserSkillResponse d = new Framework.GameInterface.PlayerUserSkillResponse(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for PlayerUserSkillResponse.
	/// </summary>
	private bool Check_Framework_GameInterface_PlayerUserSkillResponse(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Framework.GameInterface.PlayerUserSkillResponse), L, pos);
	}

	/// <summary>
	/// Forwards the response delegate to ToLua.Push.
	/// </summary>
	private void Push_Framework_GameInterface_PlayerUserSkillResponse(System.IntPtr L, Framework.GameInterface.PlayerUserSkillResponse o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for EntityUserSkillRequest, which takes a long followed by an int; the long
	/// parameter is what sets it apart from the player request delegate.
	/// </summary>
	public Framework.GameInterface.EntityUserSkillRequest Framework_GameInterface_EntityUserSkillRequest(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The fallback ignores the long and the int.
			Framework.GameInterface.EntityUserSkillRequest dummy = delegate(System.Int64 param0, System.Int32 param1)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: the wrapper is built with func only.
			DelegateFactory.Framework_GameInterface_EntityUserSkillRequest_Event target = new DelegateFactory.Framework_GameInterface_EntityUserSkillRequest_Event(func);
			Framework.GameInterface.EntityUserSkillRequest d = new Framework.GameInterface.EntityUserSkillRequest(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: self is passed along and CallWithSelf is bound.
			DelegateFactory.Framework_GameInterface_EntityUserSkillRequest_Event target = new DelegateFactory.Framework_GameInterface_EntityUserSkillRequest_Event(func, self);
			Framework.GameInterface.EntityUserSkillRequest d = new Framework.GameInterface.EntityUserSkillRequest(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for EntityUserSkillRequest.
	/// </summary>
	private bool Check_Framework_GameInterface_EntityUserSkillRequest(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Framework.GameInterface.EntityUserSkillRequest), L, pos);
	}

	/// <summary>
	/// Pushes the entity request delegate via ToLua.Push.
	/// </summary>
	private void Push_Framework_GameInterface_EntityUserSkillRequest(System.IntPtr L, Framework.GameInterface.EntityUserSkillRequest o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for EntityUserSkillResponse, which takes a long, an int and a byte. It has the same
	/// null and flag branches as every factory in this class.
	/// </summary>
	public Framework.GameInterface.EntityUserSkillResponse Framework_GameInterface_EntityUserSkillResponse(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// All three arguments, including the byte, are ignored by the fallback.
			Framework.GameInterface.EntityUserSkillResponse dummy = delegate(System.Int64 param0, System.Int32 param1, System.Byte param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper for the flag-false path.
			DelegateFactory.Framework_GameInterface_EntityUserSkillResponse_Event target = new DelegateFactory.Framework_GameInterface_EntityUserSkillResponse_Event(func);
			Framework.GameInterface.EntityUserSkillResponse d = new Framework.GameInterface.EntityUserSkillResponse(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// A self-carrying wrapper for the flag-true path.
			DelegateFactory.Framework_GameInterface_EntityUserSkillResponse_Event target = new DelegateFactory.Framework_GameInterface_EntityUserSkillResponse_Event(func, self);
			Framework.GameInterface.EntityUserSkillResponse d = new Framework.GameInterface.EntityUserSkillResponse(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for EntityUserSkillResponse.
	/// </summary>
	private bool Check_Framework_GameInterface_EntityUserSkillResponse(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(Framework.GameInterface.EntityUserSkillResponse), L, pos);
	}

	/// <summary>
	/// Forwards the entity response delegate to ToLua.Push.
	/// </summary>
	private void Push_Framework_GameInterface_EntityUserSkillResponse(System.IntPtr L, Framework.GameInterface.EntityUserSkillResponse o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for UnityAction with three ints. This type is distinct from the int-uint-uint and
	/// int-long-long UnityActions below, so each needs its own factory, wrapper, check and push.
	/// </summary>
	public UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32> UnityEngine_Events_UnityAction_int_int_int(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The fallback discards three ints.
			UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32> dummy = delegate(System.Int32 param0, System.Int32 param1, System.Int32 param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: a wrapper from func alone.
			DelegateFactory.UnityEngine_Events_UnityAction_int_int_int_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_int_int_Event(func);
			UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32> d = new UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32>(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: a wrapper with self, bound to CallWithSelf.
			DelegateFactory.UnityEngine_Events_UnityAction_int_int_int_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_int_int_Event(func, self);
			UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32> d = new UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// The check names the exact int-int-int type arguments, so a delegate with uint or long
	/// arguments would be a different type here.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_int_int_int(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32>), L, pos);
	}

	/// <summary>
	/// Pushes the three-int UnityAction via ToLua.Push.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_int_int_int(System.IntPtr L, UnityEngine.Events.UnityAction<System.Int32, System.Int32, System.Int32> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for UnityAction over an int followed by two uints. It has the same structure as the
	/// three-int version and differs only in its type arguments.
	/// </summary>
	public UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32> UnityEngine_Events_UnityAction_int_uint_uint(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The fallback ignores the int and both uints.
			UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32> dummy = delegate(System.Int32 param0, System.UInt32 param1, System.UInt32 param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// A func-only wrapper, bound through Call.
			DelegateFactory.UnityEngine_Events_UnityAction_int_uint_uint_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_uint_uint_Event(func);
			UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32> d = new UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32>(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// A wrapper with self, bound through CallWithSelf.
			DelegateFactory.UnityEngine_Events_UnityAction_int_uint_uint_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_uint_uint_Event(func, self);
			UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32> d = new UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for the int-uint-uint UnityAction.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_int_uint_uint(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32>), L, pos);
	}

	/// <summary>
	/// Forwards the int-uint-uint UnityAction to ToLua.Push.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_int_uint_uint(System.IntPtr L, UnityEngine.Events.UnityAction<System.Int32, System.UInt32, System.UInt32> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}

	/// <summary>
	/// Factory for UnityAction over an int followed by two longs, again with its own wrapper type
	/// and the same three outcomes.
	/// </summary>
	public UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64> UnityEngine_Events_UnityAction_int_long_long(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
	{
		if (func == null)
		{
			// The fallback drops the int and both longs.
			UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64> dummy = delegate(System.Int32 param0, System.Int64 param1, System.Int64 param2)
			{
			};

			return dummy;
		}

		if (!flag)
		{
			// flag false: the wrapper holds func only.
			DelegateFactory.UnityEngine_Events_UnityAction_int_long_long_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_long_long_Event(func);
			UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64> d = new UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64>(target.Call);
			target.method = d.Method;
			return d;
		}
		else
		{
			// flag true: the wrapper also holds self.
			DelegateFactory.UnityEngine_Events_UnityAction_int_long_long_Event target = new DelegateFactory.UnityEngine_Events_UnityAction_int_long_long_Event(func, self);
			UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64> d = new UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64>(target.CallWithSelf);
			target.method = d.Method;
			return d;
		}
	}

	/// <summary>
	/// Type check for the int-long-long UnityAction at stack index pos.
	/// </summary>
	private bool Check_UnityEngine_Events_UnityAction_int_long_long(System.IntPtr L, int pos)
	{
		return LuaInterface.TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64>), L, pos);
	}

	/// <summary>
	/// Pushes the int-long-long UnityAction through ToLua.Push unchanged.
	/// </summary>
	private void Push_UnityEngine_Events_UnityAction_int_long_long(System.IntPtr L, UnityEngine.Events.UnityAction<System.Int32, System.Int64, System.Int64> o)
	{
		LuaInterface.ToLua.Push(L, o);
	}
}
