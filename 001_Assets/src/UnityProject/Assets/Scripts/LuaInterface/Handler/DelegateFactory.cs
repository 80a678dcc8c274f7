/*
 * Connects Lua functions to a fixed set of C# delegate types for the ToLua runtime. For each
 * delegate type, a factory method turns a LuaFunction (and optionally a LuaTable) into a typed
 * delegate. A Check_ method asks TypeChecker whether the value at Lua stack index pos fits that
 * type, and a Push_ method places such a delegate on the Lua stack. Each factory returns one of
 * three results: an empty delegate when func is null, a delegate bound to the wrapper's
 * CallWithSelf when flag is true, and a delegate bound to Call otherwise. In both non-null cases
 * the MethodInfo of the bound method is stored in the wrapper's method field straight after the
 * delegate is created.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public partial class DelegateFactory {
    /// <summary>
    /// Returns the bool from TypeChecker.CheckDelegateType for UnityAction&lt;int&gt; at stack
    /// index pos; the matching rules live in TypeChecker, not here.
    /// </summary>
    bool Check_UnityEngine_Events_UnityAction_int(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<int>), L, pos);
    }

    /// <summary>
    /// The cast to Delegate fixes the argument's static type, so overload resolution binds
    /// ToLua.Push to its Delegate overload rather than to any other overload that would accept this
    /// argument.
    /// </summary>
    void Push_UnityEngine_Events_UnityAction_int(IntPtr L, UnityEngine.Events.UnityAction<int> o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// Produces a GameObjectLoaded delegate taking (string, GameObject, string). flag decides
    /// whether the wrapper is built with self and bound to CallWithSelf, or built with func alone
    /// and bound to Call.
    /// </summary>
    public Lua.UIManager.GameObjectLoaded Lua_UIManager_GameObjectLoaded(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        // A null func still yields a callable delegate with an empty body, so C# code can invoke
        // the result without a null check; self and flag are ignored on this path.
        if (func == null) {
            Lua.UIManager.GameObjectLoaded dgt = delegate(System.String param0, UnityEngine.GameObject param1, System.String param2) {
            };
            return dgt;
        } else if (flag) {
            Lua_UIManager_GameObjectLoaded_Event target = new Lua_UIManager_GameObjectLoaded_Event(func, self);
            Lua.UIManager.GameObjectLoaded d = target.CallWithSelf;
            // d.Method is the MethodInfo of the bound instance method, here CallWithSelf. It can
            // only be read once d exists, which is why this assignment comes after the delegate is
            // created.
            target.method = d.Method;
            return d;
        } else {
            // Mirrors the flag branch, but the wrapper receives func only and the delegate binds
            // Call, so target.method records Call instead of CallWithSelf.
            Lua_UIManager_GameObjectLoaded_Event target = new Lua_UIManager_GameObjectLoaded_Event(func);
            Lua.UIManager.GameObjectLoaded d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Same check as the UnityAction&lt;int&gt; one; only the typeof argument differs, here
    /// GameObjectLoaded.
    /// </summary>
    bool Check_Lua_UIManager_GameObjectLoaded(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(Lua.UIManager.GameObjectLoaded), L, pos);
    }

    /// <summary>
    /// Passes the delegate to ToLua.Push as a plain Delegate; ToLua decides what Lua value results.
    /// </summary>
    void Push_Lua_UIManager_GameObjectLoaded(IntPtr L, Lua.UIManager.GameObjectLoaded o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// Builds a TimeDelegate taking one uint. Each call creates a new wrapper, so two calls with
    /// the same func return delegates bound to different targets. Delegate equality treats those as
    /// unequal, so removing a handler with -= needs the exact instance returned here.
    /// </summary>
    public Common.TimerComponent.TimeDelegate Common_TimerComponent_TimeDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        // Fallback with an empty body: invoking it with any uint, for example 500, does nothing.
        if (func == null) {
            Common.TimerComponent.TimeDelegate dgt = delegate(System.UInt32 param0) {
            };
            return dgt;
        } else if (flag) {
            Common_TimerComponent_TimeDelegate_Event target = new Common_TimerComponent_TimeDelegate_Event(func, self);
            Common.TimerComponent.TimeDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            Common_TimerComponent_TimeDelegate_Event target = new Common_TimerComponent_TimeDelegate_Event(func);
            Common.TimerComponent.TimeDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Type check for TimeDelegate at stack index pos, delegated entirely to TypeChecker.
    /// </summary>
    bool Check_Common_TimerComponent_TimeDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(Common.TimerComponent.TimeDelegate), L, pos);
    }

    /// <summary>
    /// Same Delegate-typed push as the other Push_ methods, for TimeDelegate.
    /// </summary>
    void Push_Common_TimerComponent_TimeDelegate(IntPtr L, Common.TimerComponent.TimeDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnValueChangeDelegate carries a UnityEngine.UI.Text and two floats. This factory never reads
    /// them; they reach Lua only through whichever wrapper method the delegate is bound to.
    /// </summary>
    public VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate dgt = delegate(UnityEngine.UI.Text param0, System.Single param1, System.Single param2) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event(func, self);
            VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event(func);
            VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnValueChangeDelegate.
    /// </summary>
    bool Check_VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate), L, pos);
    }

    /// <summary>
    /// Upcast to Delegate before pushing, as in every Push_ method here.
    /// </summary>
    void Push_VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate(IntPtr L, VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnSocketErrorEventDelegate takes three strings. With func null, all three are accepted and
    /// discarded.
    /// </summary>
    public NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate dgt = delegate(System.String param0, System.String param1, System.String param2) {
            };
            return dgt;
        } else if (flag) {
            NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event target = new NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event(func, self);
            NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event target = new NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event(func);
            NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnSocketErrorEventDelegate.
    /// </summary>
    bool Check_NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnSocketErrorEventDelegate through the Delegate overload.
    /// </summary>
    void Push_NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate(IntPtr L, NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnSocketTimeoutDelegate takes two uints followed by two floats. The null-func fallback keeps
    /// the same four-parameter shape, which it must to be assignable to this delegate type.
    /// </summary>
    public NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate dgt = delegate(System.UInt32 param0, System.UInt32 param1, System.Single param2, System.Single param3) {
            };
            return dgt;
        } else if (flag) {
            NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event target = new NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event(func, self);
            NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event target = new NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event(func);
            NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnSocketTimeoutDelegate.
    /// </summary>
    bool Check_NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnSocketTimeoutDelegate through the Delegate overload.
    /// </summary>
    void Push_NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate(IntPtr L, NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// GetPrefabIndex returns an int, so unlike the void delegates above, its fallback has to
    /// produce a value.
    /// </summary>
    public Lua.EnhancedScrollerLua.GetPrefabIndex Lua_EnhancedScrollerLua_GetPrefabIndex(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            Lua.EnhancedScrollerLua.GetPrefabIndex dgt = delegate(System.Int32 param0, System.Int32 param1) {
                // default(int) is 0, so with func null a call such as (3, 10) returns 0.
                return default(System.Int32);
            };
            return dgt;
        } else if (flag) {
            Lua_EnhancedScrollerLua_GetPrefabIndex_Event target = new Lua_EnhancedScrollerLua_GetPrefabIndex_Event(func, self);
            Lua.EnhancedScrollerLua.GetPrefabIndex d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            Lua_EnhancedScrollerLua_GetPrefabIndex_Event target = new Lua_EnhancedScrollerLua_GetPrefabIndex_Event(func);
            Lua.EnhancedScrollerLua.GetPrefabIndex d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against GetPrefabIndex.
    /// </summary>
    bool Check_Lua_EnhancedScrollerLua_GetPrefabIndex(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(Lua.EnhancedScrollerLua.GetPrefabIndex), L, pos);
    }

    /// <summary>
    /// Pushes a GetPrefabIndex delegate; its int return value plays no part in the push.
    /// </summary>
    void Push_Lua_EnhancedScrollerLua_GetPrefabIndex(IntPtr L, Lua.EnhancedScrollerLua.GetPrefabIndex o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// GetCellHeight maps one int to a float. When func is given, the float returned is whatever
    /// the bound Call or CallWithSelf returns.
    /// </summary>
    public Lua.EnhancedScrollerLua.GetCellHeight Lua_EnhancedScrollerLua_GetCellHeight(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            Lua.EnhancedScrollerLua.GetCellHeight dgt = delegate(System.Int32 param0) {
                // default(float) is 0f, so with func null every index, for example 7, yields a
                // height of 0.
                return default(System.Single);
            };
            return dgt;
        } else if (flag) {
            Lua_EnhancedScrollerLua_GetCellHeight_Event target = new Lua_EnhancedScrollerLua_GetCellHeight_Event(func, self);
            Lua.EnhancedScrollerLua.GetCellHeight d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            Lua_EnhancedScrollerLua_GetCellHeight_Event target = new Lua_EnhancedScrollerLua_GetCellHeight_Event(func);
            Lua.EnhancedScrollerLua.GetCellHeight d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against GetCellHeight.
    /// </summary>
    bool Check_Lua_EnhancedScrollerLua_GetCellHeight(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(Lua.EnhancedScrollerLua.GetCellHeight), L, pos);
    }

    /// <summary>
    /// Pushes a GetCellHeight delegate through the Delegate overload.
    /// </summary>
    void Push_Lua_EnhancedScrollerLua_GetCellHeight(IntPtr L, Lua.EnhancedScrollerLua.GetCellHeight o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// EventHandler takes a single object[]. Arrays are reference types, so the bound wrapper
    /// method receives the caller's array, not a copy made by this factory.
    /// </summary>
    public GameCore.MsgDispatcher.EventHandler GameCore_MsgDispatcher_EventHandler(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            // The body never touches param0, so a null or empty array is as harmless here as any
            // other.
            GameCore.MsgDispatcher.EventHandler dgt = delegate(System.Object[] param0) {
            };
            return dgt;
        } else if (flag) {
            GameCore_MsgDispatcher_EventHandler_Event target = new GameCore_MsgDispatcher_EventHandler_Event(func, self);
            GameCore.MsgDispatcher.EventHandler d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            GameCore_MsgDispatcher_EventHandler_Event target = new GameCore_MsgDispatcher_EventHandler_Event(func);
            GameCore.MsgDispatcher.EventHandler d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against GameCore.MsgDispatcher.EventHandler.
    /// </summary>
    bool Check_GameCore_MsgDispatcher_EventHandler(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(GameCore.MsgDispatcher.EventHandler), L, pos);
    }

    /// <summary>
    /// Pushes an EventHandler delegate through the Delegate overload.
    /// </summary>
    void Push_GameCore_MsgDispatcher_EventHandler(IntPtr L, GameCore.MsgDispatcher.EventHandler o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnSlotEventDelegate has the widest signature in this class: float, float, int, int, long,
    /// int, then a VELNOZOSlotItemBase, seven parameters in all.
    /// </summary>
    public VELNOZO.OnSlotEventDelegate VELNOZO_OnSlotEventDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            // The fallback must declare all seven parameters in the same order, even though it
            // uses none of them.
            VELNOZO.OnSlotEventDelegate dgt = delegate(System.Single param0, System.Single param1, System.Int32 param2, System.Int32 param3, System.Int64 param4, System.Int32 param5, VELNOZO.VELNOZOSlotItemBase param6) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_OnSlotEventDelegate_Event target = new VELNOZO_OnSlotEventDelegate_Event(func, self);
            VELNOZO.OnSlotEventDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_OnSlotEventDelegate_Event target = new VELNOZO_OnSlotEventDelegate_Event(func);
            VELNOZO.OnSlotEventDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against VELNOZO.OnSlotEventDelegate.
    /// </summary>
    bool Check_VELNOZO_OnSlotEventDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.OnSlotEventDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnSlotEventDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_OnSlotEventDelegate(IntPtr L, VELNOZO.OnSlotEventDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnItemClippedDelegate takes a VELNOZOListItem, an int and a bool. Both non-null branches use
    /// the same wrapper type and differ only in constructor arguments and bound method.
    /// </summary>
    public VELNOZO.VELNOZOListView.OnItemClippedDelegate VELNOZO_VELNOZOListView_OnItemClippedDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOListView.OnItemClippedDelegate dgt = delegate(VELNOZO.VELNOZOListItem param0, System.Int32 param1, System.Boolean param2) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event target = new VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event(func, self);
            VELNOZO.VELNOZOListView.OnItemClippedDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event target = new VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event(func);
            VELNOZO.VELNOZOListView.OnItemClippedDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnItemClippedDelegate.
    /// </summary>
    bool Check_VELNOZO_VELNOZOListView_OnItemClippedDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOListView.OnItemClippedDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnItemClippedDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_VELNOZOListView_OnItemClippedDelegate(IntPtr L, VELNOZO.VELNOZOListView.OnItemClippedDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// Two-argument counterpart of OnItemClippedDelegate: the same VELNOZOListItem and int, without
    /// the bool.
    /// </summary>
    public VELNOZO.VELNOZOListView.OnItemRefreshDelegate VELNOZO_VELNOZOListView_OnItemRefreshDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOListView.OnItemRefreshDelegate dgt = delegate(VELNOZO.VELNOZOListItem param0, System.Int32 param1) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event target = new VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event(func, self);
            VELNOZO.VELNOZOListView.OnItemRefreshDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event target = new VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event(func);
            VELNOZO.VELNOZOListView.OnItemRefreshDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnItemRefreshDelegate.
    /// </summary>
    bool Check_VELNOZO_VELNOZOListView_OnItemRefreshDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOListView.OnItemRefreshDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnItemRefreshDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_VELNOZOListView_OnItemRefreshDelegate(IntPtr L, VELNOZO.VELNOZOListView.OnItemRefreshDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnFinishDelegate has no parameters, so the fallback delegate() is a pure no-op, and the
    /// bound Call or CallWithSelf receives no arguments from C#.
    /// </summary>
    public VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate dgt = delegate() {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event(func, self);
            VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event(func);
            VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnFinishDelegate.
    /// </summary>
    bool Check_VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnFinishDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate(IntPtr L, VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// Has the same parameterless shape as OnFinishDelegate but is a distinct delegate type, so it
    /// needs its own wrapper class and its own typeof check.
    /// </summary>
    public VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate dgt = delegate() {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event(func, self);
            VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event target = new VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event(func);
            VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// A parameterless shape alone does not match here; the exact type
    /// OnSlowBarProcessFinishedDelegate is what is passed to TypeChecker.
    /// </summary>
    bool Check_VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate), L, pos);
    }

    /// <summary>
    /// Pushes an OnSlowBarProcessFinishedDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate(IntPtr L, VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// PointerDelegate is written without a namespace, so it resolves to a type in the global
    /// namespace or in one imported by the using directives at the top.
    /// </summary>
    public PointerDelegate PointerDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            // The PointerEventData argument is ignored when no Lua function is supplied.
            PointerDelegate dgt = delegate(UnityEngine.EventSystems.PointerEventData param0) {
            };
            return dgt;
        } else if (flag) {
            PointerDelegate_Event target = new PointerDelegate_Event(func, self);
            PointerDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            PointerDelegate_Event target = new PointerDelegate_Event(func);
            PointerDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against PointerDelegate.
    /// </summary>
    bool Check_PointerDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(PointerDelegate), L, pos);
    }

    /// <summary>
    /// Pushes a PointerDelegate through the Delegate overload.
    /// </summary>
    void Push_PointerDelegate(IntPtr L, PointerDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// OnBuffClick takes three ints, which this factory passes through unchecked to the bound
    /// wrapper method.
    /// </summary>
    public VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick dgt = delegate(System.Int32 param0, System.Int32 param1, System.Int32 param2) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event target = new VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event(func, self);
            VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event target = new VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event(func);
            VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against OnBuffClick.
    /// </summary>
    bool Check_VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick), L, pos);
    }

    /// <summary>
    /// Pushes an OnBuffClick delegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick(IntPtr L, VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// BindDataDelegate receives a List&lt;GameObject&gt;. The list reference, not a copy, is what
    /// reaches the bound wrapper method.
    /// </summary>
    public VELNOZO.BaseScrollView.BindDataDelegate VELNOZO_BaseScrollView_BindDataDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            VELNOZO.BaseScrollView.BindDataDelegate dgt = delegate(System.Collections.Generic.List<UnityEngine.GameObject> param0) {
            };
            return dgt;
        } else if (flag) {
            VELNOZO_BaseScrollView_BindDataDelegate_Event target = new VELNOZO_BaseScrollView_BindDataDelegate_Event(func, self);
            VELNOZO.BaseScrollView.BindDataDelegate d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            VELNOZO_BaseScrollView_BindDataDelegate_Event target = new VELNOZO_BaseScrollView_BindDataDelegate_Event(func);
            VELNOZO.BaseScrollView.BindDataDelegate d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// Checks the slot at pos against BindDataDelegate.
    /// </summary>
    bool Check_VELNOZO_BaseScrollView_BindDataDelegate(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(VELNOZO.BaseScrollView.BindDataDelegate), L, pos);
    }

    /// <summary>
    /// Pushes a BindDataDelegate through the Delegate overload.
    /// </summary>
    void Push_VELNOZO_BaseScrollView_BindDataDelegate(IntPtr L, VELNOZO.BaseScrollView.BindDataDelegate o) {
        ToLua.Push(L, (Delegate)o);
    }

    /// <summary>
    /// The return type uses the string alias while the body spells System.String. In C# these name
    /// the same type, so the locals convert to the return type without any cast.
    /// </summary>
    public UnityEngine.Events.UnityAction<string, string> UnityEngine_Events_UnityAction_string_string(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag) {
        if (func == null) {
            // The null-func fallback takes the two strings and ignores them.
            UnityEngine.Events.UnityAction<System.String, System.String> dgt = delegate(System.String param0, System.String param1) {
            };
            return dgt;
        } else if (flag) {
            UnityEngine_Events_UnityAction_string_string_Event target = new UnityEngine_Events_UnityAction_string_string_Event(func, self);
            UnityEngine.Events.UnityAction<System.String, System.String> d = target.CallWithSelf;
            target.method = d.Method;
            return d;
        } else {
            UnityEngine_Events_UnityAction_string_string_Event target = new UnityEngine_Events_UnityAction_string_string_Event(func);
            UnityEngine.Events.UnityAction<System.String, System.String> d = target.Call;
            target.method = d.Method;
            return d;
        }
    }

    /// <summary>
    /// typeof(UnityAction&lt;string, string&gt;) and typeof(UnityAction&lt;System.String,
    /// System.String&gt;) are the same Type object, so this check matches the delegates built by
    /// the factory above.
    /// </summary>
    bool Check_UnityEngine_Events_UnityAction_string_string(IntPtr L, int pos) {
        return TypeChecker.CheckDelegateType(typeof(UnityEngine.Events.UnityAction<string, string>), L, pos);
    }
}
