/*
 * For a set of callback types, DelegateFactory gets a creator with the DelegateCreate signature
 * and a nested LuaDelegate subclass whose Call or CallWithSelf forwards the arguments into Lua;
 * most types also get a Check_ method built on TypeChecker.CheckDelegateType and a Push_ method
 * built on ToLua.Push. Each creator takes one of three paths. A null function yields an empty
 * delegate that ignores its arguments and returns its return type's default. A false flag binds
 * Call on a target holding only the function. A true flag binds CallWithSelf on a target that also
 * holds the table. The bound delegate's MethodInfo is stored in target.method before the delegate
 * is returned.
 */
using System;
using LuaInterface;

public partial class DelegateFactory
{
    /// <summary>
    /// Creates a UnityAction that runs a Lua function; its parameters match DelegateCreate, and
    /// flag chooses between the plain form and the self-passing form.
    /// </summary>
    public UnityEngine.Events.UnityAction UnityEngine_Events_UnityAction(LuaFunction func, LuaTable self, bool flag)
    {
        // A null function still yields a working delegate: invoking it does nothing, so this path
        // never hands the caller null.
        if (func == null)
        {
            UnityEngine.Events.UnityAction fn = delegate()
            {
            };
            return fn;
        }
        else if (!flag)
        {
            // With flag false no table is kept, and the delegate is bound to Call, which pushes
            // only the callback's own arguments.
            UnityEngine_Events_UnityAction_Event target = new UnityEngine_Events_UnityAction_Event(func);
            UnityEngine.Events.UnityAction d = target.Call;
            // Records on the target the MethodInfo of the bound method, Call here, before the
            // delegate leaves the factory.
            target.method = d.Method;
            return d;
        }
        else
        {
            // With flag true the target keeps self, and CallWithSelf pushes it before any
            // argument.
            UnityEngine_Events_UnityAction_Event target = new UnityEngine_Events_UnityAction_Event(func, self);
            UnityEngine.Events.UnityAction d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Reports whether the value at position pos of L can be taken as a UnityAction, by handing the
    /// type, L and pos to TypeChecker.CheckDelegateType.
    /// </summary>
    bool Check_UnityEngine_Events_UnityAction(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction), L, pos);
    }

    /// <summary>
    /// Pushes the delegate by passing it to ToLua.Push unchanged.
    /// </summary>
    void Push_UnityEngine_Events_UnityAction(IntPtr L, UnityEngine.Events.UnityAction o)
    {
        ToLua.Push(L, o);
    }

    /// <summary>
    /// Target object for UnityAction delegates; the func and self it calls come from the
    /// LuaDelegate base through whichever constructor the creator chose.
    /// </summary>
    class UnityEngine_Events_UnityAction_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call()
        {
            // A zero-argument call: BeginPCall opens the call, PCall runs the function with
            // nothing pushed, and EndPCall closes the call; every BeginPCall in this file is
            // matched by one EndPCall.
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            // Pushing self first makes it the Lua function's first parameter, which is what a
            // method defined with colon syntax expects.
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// The same three-way choice as the UnityAction creator, for a callback taking one bool.
    /// </summary>
    public UnityEngine.Events.UnityAction<bool> UnityEngine_Events_UnityAction_bool(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback accepts the bool and discards it.
            UnityEngine.Events.UnityAction<bool> fn = delegate(bool param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Events_UnityAction_bool_Event target = new UnityEngine_Events_UnityAction_bool_Event(func);
            UnityEngine.Events.UnityAction<bool> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Events_UnityAction_bool_Event target = new UnityEngine_Events_UnityAction_bool_Event(func, self);
            UnityEngine.Events.UnityAction<bool> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// The type test is for the generic UnityAction&lt;bool&gt;, so a delegate of another
    /// UnityAction arity is not accepted at this position.
    /// </summary>
    bool Check_UnityEngine_Events_UnityAction_bool(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<bool>), L, pos);
    }

    void Push_UnityEngine_Events_UnityAction_bool(IntPtr L, UnityEngine.Events.UnityAction<bool> o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Events_UnityAction_bool_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_bool_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_bool_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The bool reaches Lua as the only argument; under CallWithSelf it becomes the second,
        /// after the table.
        /// </summary>
        public void Call(bool param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(bool param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for a UnityAction taking one float, following the same null, plain and self paths.
    /// </summary>
    public UnityEngine.Events.UnityAction<float> UnityEngine_Events_UnityAction_float(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            UnityEngine.Events.UnityAction<float> fn = delegate(float param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Events_UnityAction_float_Event target = new UnityEngine_Events_UnityAction_float_Event(func);
            UnityEngine.Events.UnityAction<float> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Events_UnityAction_float_Event target = new UnityEngine_Events_UnityAction_float_Event(func, self);
            UnityEngine.Events.UnityAction<float> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_Events_UnityAction_float(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<float>), L, pos);
    }

    void Push_UnityEngine_Events_UnityAction_float(IntPtr L, UnityEngine.Events.UnityAction<float> o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Events_UnityAction_float_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_float_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_float_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The float is pushed with PushGeneric; for Call(0.5f) the Lua function receives 0.5 as
        /// its only parameter.
        /// </summary>
        public void Call(float param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(float param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for a UnityAction taking one int; the plain path binds Call and the self path binds
    /// CallWithSelf.
    /// </summary>
    public UnityEngine.Events.UnityAction<int> UnityEngine_Events_UnityAction_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            UnityEngine.Events.UnityAction<int> fn = delegate(int param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Events_UnityAction_int_Event target = new UnityEngine_Events_UnityAction_int_Event(func);
            UnityEngine.Events.UnityAction<int> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Events_UnityAction_int_Event target = new UnityEngine_Events_UnityAction_int_Event(func, self);
            UnityEngine.Events.UnityAction<int> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Target for UnityAction&lt;int&gt;; its methods push the int as one argument, after the table
    /// when self is bound.
    /// </summary>
    class UnityEngine_Events_UnityAction_int_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_int_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(int param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Predicate&lt;int&gt;; unlike the void callbacks, the Lua function's result
    /// becomes the predicate's answer.
    /// </summary>
    public System.Predicate<int> System_Predicate_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // Without a function the predicate answers default(bool), false, for every input; for
            // example, List<int>.FindAll given this delegate returns an empty list.
            System.Predicate<int> fn = delegate(int param0)
            {
                return default(bool);
            };
            return fn;
        }
        else if (!flag)
        {
            System_Predicate_int_Event target = new System_Predicate_int_Event(func);
            System.Predicate<int> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Predicate_int_Event target = new System_Predicate_int_Event(func, self);
            System.Predicate<int> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_System_Predicate_int(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Predicate<int>), L, pos);
    }

    void Push_System_Predicate_int(IntPtr L, System.Predicate<int> o)
    {
        ToLua.Push(L, o);
    }

    class System_Predicate_int_Event : LuaDelegate
    {
        public System_Predicate_int_Event(LuaFunction func) : base(func) { }
        public System_Predicate_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The result is read with CheckValue&lt;bool&gt; after PCall and before EndPCall, while
        /// the returned value is still available, and is kept in ret so that it can be returned
        /// after the call is closed.
        /// </summary>
        public bool Call(int param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            bool ret = func.CheckValue<bool>();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// The same as Call with the table pushed first; the bool result is read back the same way.
        /// </summary>
        public bool CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            bool ret = func.CheckValue<bool>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Creator for the parameterless System.Action.
    /// </summary>
    public System.Action System_Action(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback action has an empty body, so invoking it has no effect.
            System.Action fn = delegate()
            {
            };
            return fn;
        }
        else if (!flag)
        {
            System_Action_Event target = new System_Action_Event(func);
            System.Action d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Action_Event target = new System_Action_Event(func, self);
            System.Action d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// The check is made against System.Action exactly, not against the generic Action types that
    /// follow.
    /// </summary>
    bool Check_System_Action(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Action), L, pos);
    }

    void Push_System_Action(IntPtr L, System.Action o)
    {
        ToLua.Push(L, o);
    }

    /// <summary>
    /// Target for System.Action; Call pushes nothing, and CallWithSelf pushes only the table.
    /// </summary>
    class System_Action_Event : LuaDelegate
    {
        public System_Action_Event(LuaFunction func) : base(func) { }
        public System_Action_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Action&lt;int&gt;, with the same three paths as the other void callbacks.
    /// </summary>
    public System.Action<int> System_Action_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback takes the int and does nothing with it.
            System.Action<int> fn = delegate(int param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            System_Action_int_Event target = new System_Action_int_Event(func);
            System.Action<int> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Action_int_Event target = new System_Action_int_Event(func, self);
            System.Action<int> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_System_Action_int(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Action<int>), L, pos);
    }

    void Push_System_Action_int(IntPtr L, System.Action<int> o)
    {
        ToLua.Push(L, o);
    }

    class System_Action_int_Event : LuaDelegate
    {
        public System_Action_int_Event(LuaFunction func) : base(func) { }
        public System_Action_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// One int goes to Lua: Call(4) runs f(4), and CallWithSelf(4) runs f(self, 4).
        /// </summary>
        public void Call(int param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Comparison&lt;int&gt;; the Lua function receives the two ints in order, and its
    /// int result becomes the comparison's result.
    /// </summary>
    public System.Comparison<int> System_Comparison_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // Without a function every pair compares as 0, so comparing 3 with 7 returns 0 and
            // every element is reported equal to every other.
            System.Comparison<int> fn = delegate(int param0, int param1)
            {
                return default(int);
            };
            return fn;
        }
        else if (!flag)
        {
            System_Comparison_int_Event target = new System_Comparison_int_Event(func);
            System.Comparison<int> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Comparison_int_Event target = new System_Comparison_int_Event(func, self);
            System.Comparison<int> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_System_Comparison_int(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Comparison<int>), L, pos);
    }

    void Push_System_Comparison_int(IntPtr L, System.Comparison<int> o)
    {
        ToLua.Push(L, o);
    }

    class System_Comparison_int_Event : LuaDelegate
    {
        public System_Comparison_int_Event(LuaFunction func) : base(func) { }
        public System_Comparison_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// For Call(3, 7) Lua runs f(3, 7), and CheckValue&lt;int&gt; turns its result into the int
        /// that is returned; the read happens before EndPCall closes the call.
        /// </summary>
        public int Call(int param0, int param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            int ret = func.CheckValue<int>();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// With a table bound, Lua runs f(self, 3, 7) for the same pair, and the result is read the
        /// same way.
        /// </summary>
        public int CallWithSelf(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            int ret = func.CheckValue<int>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Creator for Lua.UIManager.VELNOZOWindowLuaLoaded, whose three arguments, a string, a
    /// Lua.VELNOZOWindowLua and a second string, are forwarded in that order.
    /// </summary>
    public Lua.UIManager.VELNOZOWindowLuaLoaded Lua_UIManager_VELNOZOWindowLuaLoaded(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback accepts all three arguments and drops them.
            Lua.UIManager.VELNOZOWindowLuaLoaded fn = delegate(string param0, Lua.VELNOZOWindowLua param1, string param2)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            Lua_UIManager_VELNOZOWindowLuaLoaded_Event target = new Lua_UIManager_VELNOZOWindowLuaLoaded_Event(func);
            Lua.UIManager.VELNOZOWindowLuaLoaded d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            Lua_UIManager_VELNOZOWindowLuaLoaded_Event target = new Lua_UIManager_VELNOZOWindowLuaLoaded_Event(func, self);
            Lua.UIManager.VELNOZOWindowLuaLoaded d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_Lua_UIManager_VELNOZOWindowLuaLoaded(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(Lua.UIManager.VELNOZOWindowLuaLoaded), L, pos);
    }

    void Push_Lua_UIManager_VELNOZOWindowLuaLoaded(IntPtr L, Lua.UIManager.VELNOZOWindowLuaLoaded o)
    {
        ToLua.Push(L, o);
    }

    class Lua_UIManager_VELNOZOWindowLuaLoaded_Event : LuaDelegate
    {
        public Lua_UIManager_VELNOZOWindowLuaLoaded_Event(LuaFunction func) : base(func) { }
        public Lua_UIManager_VELNOZOWindowLuaLoaded_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The middle argument is a C# object; PushGeneric pushes it as one Lua value, just like
        /// the strings on either side of it.
        /// </summary>
        public void Call(string param0, Lua.VELNOZOWindowLua param1, string param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0, Lua.VELNOZOWindowLua param1, string param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Action&lt;GameObject&gt;, with the same null, plain and self paths.
    /// </summary>
    public System.Action<UnityEngine.GameObject> System_Action_UnityEngine_GameObject(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            System.Action<UnityEngine.GameObject> fn = delegate(UnityEngine.GameObject param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func);
            System.Action<UnityEngine.GameObject> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func, self);
            System.Action<UnityEngine.GameObject> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_System_Action_UnityEngine_GameObject(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Action<UnityEngine.GameObject>), L, pos);
    }

    void Push_System_Action_UnityEngine_GameObject(IntPtr L, System.Action<UnityEngine.GameObject> o)
    {
        ToLua.Push(L, o);
    }

    class System_Action_UnityEngine_GameObject_Event : LuaDelegate
    {
        public System_Action_UnityEngine_GameObject_Event(LuaFunction func) : base(func) { }
        public System_Action_UnityEngine_GameObject_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The GameObject is pushed with PushGeneric as the only argument, or as the second one
        /// after self.
        /// </summary>
        public void Call(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for DOTween's TweenCallback, a callback without arguments; the Lua function is
    /// called with no arguments, or with only the table.
    /// </summary>
    public DG.Tweening.TweenCallback DG_Tweening_TweenCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // A null function yields a TweenCallback with an empty body, so a tween holding it
            // does nothing when the callback fires.
            DG.Tweening.TweenCallback fn = delegate()
            {
            };
            return fn;
        }
        else if (!flag)
        {
            DG_Tweening_TweenCallback_Event target = new DG_Tweening_TweenCallback_Event(func);
            DG.Tweening.TweenCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            DG_Tweening_TweenCallback_Event target = new DG_Tweening_TweenCallback_Event(func, self);
            DG.Tweening.TweenCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_DG_Tweening_TweenCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(DG.Tweening.TweenCallback), L, pos);
    }

    void Push_DG_Tweening_TweenCallback(IntPtr L, DG.Tweening.TweenCallback o)
    {
        ToLua.Push(L, o);
    }

    class DG_Tweening_TweenCallback_Event : LuaDelegate
    {
        public DG_Tweening_TweenCallback_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_TweenCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// There are no arguments to push, so the call is only BeginPCall, PCall and EndPCall.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate, which forwards the item
    /// followed by two ints.
    /// </summary>
    public VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback ignores the item and both ints.
            VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate fn = delegate(VELNOZO.UIMapSystem.SingleItem param0, int param1, int param2)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event target = new VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event(func);
            VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event target = new VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event(func, self);
            VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate), L, pos);
    }

    void Push_VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate(IntPtr L, VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate o)
    {
        ToLua.Push(L, o);
    }

    class VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event : LuaDelegate
    {
        public VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_UIMapSystem_SingleItem_OnBtnClickDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua receives the item and then the two ints; for example, Call(item, 2, 5) runs f(item,
        /// 2, 5).
        /// </summary>
        public void Call(VELNOZO.UIMapSystem.SingleItem param0, int param1, int param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// With a table bound, Lua receives four values, so CallWithSelf(item, 2, 5) runs f(self,
        /// item, 2, 5).
        /// </summary>
        public void CallWithSelf(VELNOZO.UIMapSystem.SingleItem param0, int param1, int param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate, a callback of two ints.
    /// </summary>
    public VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate fn = delegate(int param0, int param1)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event target = new VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event(func);
            VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event target = new VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event(func, self);
            VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate), L, pos);
    }

    void Push_VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate(IntPtr L, VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate o)
    {
        ToLua.Push(L, o);
    }

    class VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event : LuaDelegate
    {
        public VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_UIMapSystem_UIAreaMapItem_OnFlyBtnClickDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The two ints keep their order, so Call(1, 9) runs f(1, 9).
        /// </summary>
        public void Call(int param0, int param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for RectTransform.ReapplyDrivenProperties, which passes the RectTransform to Lua.
    /// </summary>
    public UnityEngine.RectTransform.ReapplyDrivenProperties UnityEngine_RectTransform_ReapplyDrivenProperties(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback ignores the RectTransform.
            UnityEngine.RectTransform.ReapplyDrivenProperties fn = delegate(UnityEngine.RectTransform param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_RectTransform_ReapplyDrivenProperties_Event target = new UnityEngine_RectTransform_ReapplyDrivenProperties_Event(func);
            UnityEngine.RectTransform.ReapplyDrivenProperties d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_RectTransform_ReapplyDrivenProperties_Event target = new UnityEngine_RectTransform_ReapplyDrivenProperties_Event(func, self);
            UnityEngine.RectTransform.ReapplyDrivenProperties d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.RectTransform.ReapplyDrivenProperties), L, pos);
    }

    void Push_UnityEngine_RectTransform_ReapplyDrivenProperties(IntPtr L, UnityEngine.RectTransform.ReapplyDrivenProperties o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_RectTransform_ReapplyDrivenProperties_Event : LuaDelegate
    {
        public UnityEngine_RectTransform_ReapplyDrivenProperties_Event(LuaFunction func) : base(func) { }
        public UnityEngine_RectTransform_ReapplyDrivenProperties_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The RectTransform is the only argument, or the second one after self.
        /// </summary>
        public void Call(UnityEngine.RectTransform param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.RectTransform param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for InputField.OnValidateInput; the Lua function's result becomes the char that the
    /// delegate returns.
    /// </summary>
    public UnityEngine.UI.InputField.OnValidateInput UnityEngine_UI_InputField_OnValidateInput(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // Without a function the validator returns default(char), the '\0' character, whatever
            // text, index and character it receives.
            UnityEngine.UI.InputField.OnValidateInput fn = delegate(string param0, int param1, char param2)
            {
                return default(char);
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_UI_InputField_OnValidateInput_Event target = new UnityEngine_UI_InputField_OnValidateInput_Event(func);
            UnityEngine.UI.InputField.OnValidateInput d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_UI_InputField_OnValidateInput_Event target = new UnityEngine_UI_InputField_OnValidateInput_Event(func, self);
            UnityEngine.UI.InputField.OnValidateInput d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.UI.InputField.OnValidateInput), L, pos);
    }

    void Push_UnityEngine_UI_InputField_OnValidateInput(IntPtr L, UnityEngine.UI.InputField.OnValidateInput o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_UI_InputField_OnValidateInput_Event : LuaDelegate
    {
        public UnityEngine_UI_InputField_OnValidateInput_Event(LuaFunction func) : base(func) { }
        public UnityEngine_UI_InputField_OnValidateInput_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua gets the text, the int and the char in that order; CheckValue&lt;char&gt; reads the
        /// result back as a char before EndPCall closes the call.
        /// </summary>
        public char Call(string param0, int param1, char param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            char ret = func.CheckValue<char>();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// The table is pushed ahead of the three arguments, and the char result is read back the
        /// same way as in Call.
        /// </summary>
        public char CallWithSelf(string param0, int param1, char param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            char ret = func.CheckValue<char>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Creator for Canvas.WillRenderCanvases, a callback without arguments.
    /// </summary>
    public UnityEngine.Canvas.WillRenderCanvases UnityEngine_Canvas_WillRenderCanvases(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback has an empty body.
            UnityEngine.Canvas.WillRenderCanvases fn = delegate()
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Canvas_WillRenderCanvases_Event target = new UnityEngine_Canvas_WillRenderCanvases_Event(func);
            UnityEngine.Canvas.WillRenderCanvases d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Canvas_WillRenderCanvases_Event target = new UnityEngine_Canvas_WillRenderCanvases_Event(func, self);
            UnityEngine.Canvas.WillRenderCanvases d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_Canvas_WillRenderCanvases(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Canvas.WillRenderCanvases), L, pos);
    }

    void Push_UnityEngine_Canvas_WillRenderCanvases(IntPtr L, UnityEngine.Canvas.WillRenderCanvases o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Canvas_WillRenderCanvases_Event : LuaDelegate
    {
        public UnityEngine_Canvas_WillRenderCanvases_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Canvas_WillRenderCanvases_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing is pushed, so the Lua function runs with no arguments.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for VELNOZO.OnPointerEventDelegate, which forwards two ints and then a
    /// VELNOZO.VELNOZOSlotItemBase.
    /// </summary>
    public VELNOZO.OnPointerEventDelegate VELNOZO_OnPointerEventDelegate(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback drops all three arguments.
            VELNOZO.OnPointerEventDelegate fn = delegate(int param0, int param1, VELNOZO.VELNOZOSlotItemBase param2)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            VELNOZO_OnPointerEventDelegate_Event target = new VELNOZO_OnPointerEventDelegate_Event(func);
            VELNOZO.OnPointerEventDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            VELNOZO_OnPointerEventDelegate_Event target = new VELNOZO_OnPointerEventDelegate_Event(func, self);
            VELNOZO.OnPointerEventDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_VELNOZO_OnPointerEventDelegate(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.OnPointerEventDelegate), L, pos);
    }

    void Push_VELNOZO_OnPointerEventDelegate(IntPtr L, VELNOZO.OnPointerEventDelegate o)
    {
        ToLua.Push(L, o);
    }

    class VELNOZO_OnPointerEventDelegate_Event : LuaDelegate
    {
        public VELNOZO_OnPointerEventDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_OnPointerEventDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The push order puts the two ints before the slot item, so Lua sees the item as its third
        /// parameter, or its fourth with self.
        /// </summary>
        public void Call(int param0, int param1, VELNOZO.VELNOZOSlotItemBase param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0, int param1, VELNOZO.VELNOZOSlotItemBase param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Action&lt;Framework.StorySystem.eStoryState&gt;, which passes one enum value to
    /// Lua.
    /// </summary>
    public System.Action<Framework.StorySystem.eStoryState> System_Action_Framework_StorySystem_eStoryState(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            System.Action<Framework.StorySystem.eStoryState> fn = delegate(Framework.StorySystem.eStoryState param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            System_Action_Framework_StorySystem_eStoryState_Event target = new System_Action_Framework_StorySystem_eStoryState_Event(func);
            System.Action<Framework.StorySystem.eStoryState> d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Action_Framework_StorySystem_eStoryState_Event target = new System_Action_Framework_StorySystem_eStoryState_Event(func, self);
            System.Action<Framework.StorySystem.eStoryState> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_System_Action_Framework_StorySystem_eStoryState(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(System.Action<Framework.StorySystem.eStoryState>), L, pos);
    }

    void Push_System_Action_Framework_StorySystem_eStoryState(IntPtr L, System.Action<Framework.StorySystem.eStoryState> o)
    {
        ToLua.Push(L, o);
    }

    class System_Action_Framework_StorySystem_eStoryState_Event : LuaDelegate
    {
        public System_Action_Framework_StorySystem_eStoryState_Event(LuaFunction func) : base(func) { }
        public System_Action_Framework_StorySystem_eStoryState_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The enum value is pushed with PushGeneric as the single argument.
        /// </summary>
        public void Call(Framework.StorySystem.eStoryState param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Framework.StorySystem.eStoryState param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Application.LowMemoryCallback, a callback without arguments.
    /// </summary>
    public UnityEngine.Application.LowMemoryCallback UnityEngine_Application_LowMemoryCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback has an empty body, so invoking it has no effect.
            UnityEngine.Application.LowMemoryCallback fn = delegate()
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Application_LowMemoryCallback_Event target = new UnityEngine_Application_LowMemoryCallback_Event(func);
            UnityEngine.Application.LowMemoryCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Application_LowMemoryCallback_Event target = new UnityEngine_Application_LowMemoryCallback_Event(func, self);
            UnityEngine.Application.LowMemoryCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_Application_LowMemoryCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.LowMemoryCallback), L, pos);
    }

    void Push_UnityEngine_Application_LowMemoryCallback(IntPtr L, UnityEngine.Application.LowMemoryCallback o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Application_LowMemoryCallback_Event : LuaDelegate
    {
        public UnityEngine_Application_LowMemoryCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Application_LowMemoryCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The Lua function runs with no arguments; under CallWithSelf it receives only the table.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Application.AdvertisingIdentifierCallback, whose string, bool and string
    /// arguments are forwarded in order.
    /// </summary>
    public UnityEngine.Application.AdvertisingIdentifierCallback UnityEngine_Application_AdvertisingIdentifierCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback ignores all three values.
            UnityEngine.Application.AdvertisingIdentifierCallback fn = delegate(string param0, bool param1, string param2)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Application_AdvertisingIdentifierCallback_Event target = new UnityEngine_Application_AdvertisingIdentifierCallback_Event(func);
            UnityEngine.Application.AdvertisingIdentifierCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Application_AdvertisingIdentifierCallback_Event target = new UnityEngine_Application_AdvertisingIdentifierCallback_Event(func, self);
            UnityEngine.Application.AdvertisingIdentifierCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.AdvertisingIdentifierCallback), L, pos);
    }

    void Push_UnityEngine_Application_AdvertisingIdentifierCallback(IntPtr L, UnityEngine.Application.AdvertisingIdentifierCallback o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Application_AdvertisingIdentifierCallback_Event : LuaDelegate
    {
        public UnityEngine_Application_AdvertisingIdentifierCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Application_AdvertisingIdentifierCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The bool sits between the two strings, so Lua sees it as its second parameter, or its
        /// third with self.
        /// </summary>
        public void Call(string param0, bool param1, string param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0, bool param1, string param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for Application.LogCallback, which forwards two strings and a LogType.
    /// </summary>
    public UnityEngine.Application.LogCallback UnityEngine_Application_LogCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback accepts the log arguments and does nothing.
            UnityEngine.Application.LogCallback fn = delegate(string param0, string param1, UnityEngine.LogType param2)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func);
            UnityEngine.Application.LogCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func, self);
            UnityEngine.Application.LogCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_Application_LogCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Application.LogCallback), L, pos);
    }

    void Push_UnityEngine_Application_LogCallback(IntPtr L, UnityEngine.Application.LogCallback o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_Application_LogCallback_Event : LuaDelegate
    {
        public UnityEngine_Application_LogCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Application_LogCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The two strings come first and the LogType last, giving three Lua arguments, or four
        /// with self.
        /// </summary>
        public void Call(string param0, string param1, UnityEngine.LogType param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0, string param1, UnityEngine.LogType param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for AudioClip.PCMReaderCallback, which passes a float array to Lua.
    /// </summary>
    public UnityEngine.AudioClip.PCMReaderCallback UnityEngine_AudioClip_PCMReaderCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback leaves the array as it was passed in.
            UnityEngine.AudioClip.PCMReaderCallback fn = delegate(float[] param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func);
            UnityEngine.AudioClip.PCMReaderCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func, self);
            UnityEngine.AudioClip.PCMReaderCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.AudioClip.PCMReaderCallback), L, pos);
    }

    void Push_UnityEngine_AudioClip_PCMReaderCallback(IntPtr L, UnityEngine.AudioClip.PCMReaderCallback o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_AudioClip_PCMReaderCallback_Event : LuaDelegate
    {
        public UnityEngine_AudioClip_PCMReaderCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_AudioClip_PCMReaderCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The whole array is a single PushGeneric call, so Lua receives one argument and not one
        /// value per sample.
        /// </summary>
        public void Call(float[] param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(float[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for AudioClip.PCMSetPositionCallback, which passes one int.
    /// </summary>
    public UnityEngine.AudioClip.PCMSetPositionCallback UnityEngine_AudioClip_PCMSetPositionCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            UnityEngine.AudioClip.PCMSetPositionCallback fn = delegate(int param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func);
            UnityEngine.AudioClip.PCMSetPositionCallback d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func, self);
            UnityEngine.AudioClip.PCMSetPositionCallback d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.AudioClip.PCMSetPositionCallback), L, pos);
    }

    void Push_UnityEngine_AudioClip_PCMSetPositionCallback(IntPtr L, UnityEngine.AudioClip.PCMSetPositionCallback o)
    {
        ToLua.Push(L, o);
    }

    class UnityEngine_AudioClip_PCMSetPositionCallback_Event : LuaDelegate
    {
        public UnityEngine_AudioClip_PCMSetPositionCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_AudioClip_PCMSetPositionCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The int is the only argument, so Call(0) runs f(0).
        /// </summary>
        public void Call(int param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Creator for TouchEvent.TouchEventListener, which passes one GameObject.
    /// </summary>
    public TouchEvent.TouchEventListener TouchEvent_TouchEventListener(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The fallback ignores the GameObject.
            TouchEvent.TouchEventListener fn = delegate(UnityEngine.GameObject param0)
            {
            };
            return fn;
        }
        else if (!flag)
        {
            TouchEvent_TouchEventListener_Event target = new TouchEvent_TouchEventListener_Event(func);
            TouchEvent.TouchEventListener d = target.Call;
            target.method = d.Method;
            return d;
        }
        else
        {
            TouchEvent_TouchEventListener_Event target = new TouchEvent_TouchEventListener_Event(func, self);
            TouchEvent.TouchEventListener d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        }
    }

    bool Check_TouchEvent_TouchEventListener(IntPtr L, int pos)
    {
        return TypeChecker.CheckDelegateType(typeof(TouchEvent.TouchEventListener), L, pos);
    }

    void Push_TouchEvent_TouchEventListener(IntPtr L, TouchEvent.TouchEventListener o)
    {
        ToLua.Push(L, o);
    }

    class TouchEvent_TouchEventListener_Event : LuaDelegate
    {
        public TouchEvent_TouchEventListener_Event(LuaFunction func) : base(func) { }
        public TouchEvent_TouchEventListener_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The GameObject is pushed as the single argument, following the same sequence as the
        /// other one-argument targets.
        /// </summary>
        public void Call(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The table is pushed before the GameObject, so Lua runs f(self, gameObject).
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }
}
