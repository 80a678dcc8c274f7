/*
 * Adapts Lua functions to C# delegate signatures, with one nested LuaDelegate subclass per
 * delegate type. Each class holds the wrapped function and, through its second constructor, a Lua
 * table. Call prepares a call, pushes the arguments in signature order, runs it in protected mode
 * and ends it. CallWithSelf pushes the table first, so the Lua function receives it as its first
 * parameter, as in a method call. In every method the steps run as BeginPCall, pushes, PCall, an
 * optional read of the result, then EndPCall.
 */
using System;
using LuaInterface;

public partial class DelegateFactory
{
    /// <summary>
    /// The Lua function receives a string, the GameObject and a second string, in that order.
    /// </summary>
    class Lua_UIManager_GameObjectLoaded_Event : LuaDelegate
    {
        public Lua_UIManager_GameObjectLoaded_Event(LuaFunction func) : base(func) { }
        public Lua_UIManager_GameObjectLoaded_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.String param0, UnityEngine.GameObject param1, System.String param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.String param0, UnityEngine.GameObject param1, System.String param2)
        {
            func.BeginPCall();
            // self goes in before param0, so the Lua side sees four parameters with the table
            // first.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Wraps a Lua function that takes one unsigned 32-bit value; the self form puts the table
    /// ahead of it.
    /// </summary>
    class Common_TimerComponent_TimeDelegate_Event : LuaDelegate
    {
        public Common_TimerComponent_TimeDelegate_Event(LuaFunction func) : base(func) { }
        public Common_TimerComponent_TimeDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.UInt32 param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.UInt32 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    class VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOProgressbarBase_OnValueChangeDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The Lua function receives the Text component followed by the two floats, in parameter
        /// order.
        /// </summary>
        public void Call(UnityEngine.UI.Text param0, System.Single param1, System.Single param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.UI.Text param0, System.Single param1, System.Single param2)
        {
            func.BeginPCall();
            // Pushing self first shifts the Text and both floats one position later in the Lua
            // parameter list.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Adapts a Lua function to a delegate of three strings, which Lua receives in the order param0
    /// to param2.
    /// </summary>
    class NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event : LuaDelegate
    {
        public NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event(LuaFunction func) : base(func) { }
        public NetWorkUnit_NetworkManagerBase_OnSocketErrorEventDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.String param0, System.String param1, System.String param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.String param0, System.String param1, System.String param2)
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

    class NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event : LuaDelegate
    {
        public NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event(LuaFunction func) : base(func) { }
        public NetWorkUnit_NetworkManagerBase_OnSocketTimeoutDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Four arguments are pushed, two uints then two floats, and Lua sees them in that order.
        /// </summary>
        public void Call(System.UInt32 param0, System.UInt32 param1, System.Single param2, System.Single param3)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.UInt32 param0, System.UInt32 param1, System.Single param2, System.Single param3)
        {
            // With self first, the Lua function takes five parameters in all.
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Unlike the void wrappers, the Lua function here must return a value, which becomes the
    /// delegate's Int32 result.
    /// </summary>
    class Lua_EnhancedScrollerLua_GetPrefabIndex_Event : LuaDelegate
    {
        public Lua_EnhancedScrollerLua_GetPrefabIndex_Event(LuaFunction func) : base(func) { }
        public Lua_EnhancedScrollerLua_GetPrefabIndex_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public System.Int32 Call(System.Int32 param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            // The result is read after PCall and before EndPCall, because EndPCall resets the
            // stack and would discard it. The value is checked as an Int32 rather than defaulting.
            System.Int32 ret = func.CheckValue<System.Int32>();
            func.EndPCall();
            return ret;
        }

        public System.Int32 CallWithSelf(System.Int32 param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            // The self form returns the same single value, read and checked in the same place.
            System.Int32 ret = func.CheckValue<System.Int32>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Takes one int and expects the Lua function to return a number, which is converted to float,
    /// so a returned 40 becomes 40f.
    /// </summary>
    class Lua_EnhancedScrollerLua_GetCellHeight_Event : LuaDelegate
    {
        public Lua_EnhancedScrollerLua_GetCellHeight_Event(LuaFunction func) : base(func) { }
        public Lua_EnhancedScrollerLua_GetCellHeight_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public System.Single Call(System.Int32 param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            System.Single ret = func.CheckValue<System.Single>();
            func.EndPCall();
            return ret;
        }

        public System.Single CallWithSelf(System.Int32 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            // The return value must be read before EndPCall here as well, or it is lost from the
            // stack.
            System.Single ret = func.CheckValue<System.Single>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Wraps a delegate whose one parameter is an object array.
    /// </summary>
    class GameCore_MsgDispatcher_EventHandler_Event : LuaDelegate
    {
        public GameCore_MsgDispatcher_EventHandler_Event(LuaFunction func) : base(func) { }
        public GameCore_MsgDispatcher_EventHandler_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Object[] param0)
        {
            func.BeginPCall();
            // The whole array is pushed as one value, so Lua receives a single argument, not one
            // per element.
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Object[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Adapts a seven-parameter delegate.
    /// </summary>
    class VELNOZO_OnSlotEventDelegate_Event : LuaDelegate
    {
        public VELNOZO_OnSlotEventDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_OnSlotEventDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua receives two floats, two ints, a 64-bit integer, an int and the slot item, in
        /// exactly this order.
        /// </summary>
        public void Call(System.Single param0, System.Single param1, System.Int32 param2, System.Int32 param3, System.Int64 param4, System.Int32 param5, VELNOZO.VELNOZOSlotItemBase param6)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PushGeneric(param4);
            func.PushGeneric(param5);
            func.PushGeneric(param6);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Single param0, System.Single param1, System.Int32 param2, System.Int32 param3, System.Int64 param4, System.Int32 param5, VELNOZO.VELNOZOSlotItemBase param6)
        {
            func.BeginPCall();
            // self makes eight Lua parameters, with the table in front.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PushGeneric(param4);
            func.PushGeneric(param5);
            func.PushGeneric(param6);
            func.PCall();
            func.EndPCall();
        }
    }

    class VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOListView_OnItemClippedDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua receives the list item, an int and a bool, in that order.
        /// </summary>
        public void Call(VELNOZO.VELNOZOListItem param0, System.Int32 param1, System.Boolean param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(VELNOZO.VELNOZOListItem param0, System.Int32 param1, System.Boolean param2)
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

    class VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOListView_OnItemRefreshDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Two arguments, the list item then the int.
        /// </summary>
        public void Call(VELNOZO.VELNOZOListItem param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(VELNOZO.VELNOZOListItem param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    class VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOProgressbarBase_OnFinishDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing is pushed between BeginPCall and PCall, so the Lua function runs with no
        /// arguments.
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
            // Only the table is pushed, so the Lua function receives self and nothing else.
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Has the same zero-argument shape as the class above, but is bound to a different delegate
    /// type.
    /// </summary>
    class VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOProgressbarBase_OnSlowBarProcessFinishedDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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

    class PointerDelegate_Event : LuaDelegate
    {
        public PointerDelegate_Event(LuaFunction func) : base(func) { }
        public PointerDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The pointer event data is the only argument.
        /// </summary>
        public void Call(UnityEngine.EventSystems.PointerEventData param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.EventSystems.PointerEventData param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Adapts a delegate of three ints, which Lua receives in the order param0 to param2.
    /// </summary>
    class VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event : LuaDelegate
    {
        public VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event(LuaFunction func) : base(func) { }
        public VELNOZO_VELNOZOEntityBufferListenerBase_OnBuffClick_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int32 param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int32 param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            // self comes first, moving the three ints to Lua parameters two to four.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Wraps a delegate that hands over a list of GameObjects.
    /// </summary>
    class VELNOZO_BaseScrollView_BindDataDelegate_Event : LuaDelegate
    {
        public VELNOZO_BaseScrollView_BindDataDelegate_Event(LuaFunction func) : base(func) { }
        public VELNOZO_BaseScrollView_BindDataDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Collections.Generic.List<UnityEngine.GameObject> param0)
        {
            func.BeginPCall();
            // The list goes across as one value, not as separate arguments per GameObject.
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Collections.Generic.List<UnityEngine.GameObject> param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Adapts a UnityAction of two strings.
    /// </summary>
    class UnityEngine_Events_UnityAction_string_string_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_string_string_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_string_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua receives param0 then param1.
        /// </summary>
        public void Call(System.String param0, System.String param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.String param0, System.String param1)
        {
            func.BeginPCall();
            // With self pushed first, the Lua function takes the table and then the two strings.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }
    }
}
