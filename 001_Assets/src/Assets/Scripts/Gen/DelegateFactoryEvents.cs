/*
 * Adapts Lua functions to specific C# callback signatures so native code can invoke script
 * handlers with typed arguments. Every nested class derives from LuaDelegate, which supplies the
 * wrapped func and an optional self table. Each class offers a Call and a CallWithSelf method
 * whose parameters match one C# delegate shape. Both methods follow the same sequence: BeginPCall,
 * push arguments left to right, PCall, read any result, then EndPCall. CallWithSelf differs only
 * by pushing self ahead of the arguments, so the Lua function receives the table as its first
 * parameter, as a Lua method defined with a colon expects.
 */
using System;
using LuaInterface;

public partial class DelegateFactory
{
    /// <summary>
    /// Bridges a callback taking two strings: Call(a, b) reaches the Lua function as f(a, b), and
    /// CallWithSelf(a, b) reaches it as f(self, a, b).
    /// </summary>
    class System_Action_string_string_Event : LuaDelegate
    {
        /// <summary>
        /// Used when the Lua handler is a plain function with no table bound to it.
        /// </summary>
        public System_Action_string_string_Event(LuaFunction func) : base(func) { }
        /// <summary>
        /// Binds a table as self so that CallWithSelf can pass it ahead of the arguments.
        /// </summary>
        public System_Action_string_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(string param0, string param1)
        {
            // Opens the protected call; arguments may only be pushed after this and before PCall.
            func.BeginPCall();
            // Arguments are pushed in declaration order because Lua maps stack positions to
            // parameters by position; swapping these pushes would swap param0 and param1 in the
            // script.
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            // Runs the function in protected mode, with everything pushed since BeginPCall as its
            // arguments.
            func.PCall();
            // Closes the call and releases the stack space it used, so it comes last and no result
            // can be read after it.
            func.EndPCall();
        }

        public void CallWithSelf(string param0, string param1)
        {
            func.BeginPCall();
            // self goes first so it lands in the Lua function's implicit self parameter; pushing
            // it after the strings would shift every argument by one.
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Single-string variant of the same pattern: one string is pushed and nothing is read back.
    /// </summary>
    class System_Action_string_Event : LuaDelegate
    {
        public System_Action_string_Event(LuaFunction func) : base(func) { }
        public System_Action_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(string param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards a single float to Lua; nothing is read back, so any value the script returns is
    /// ignored.
    /// </summary>
    class GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event : LuaDelegate
    {
        public GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event(LuaFunction func) : base(func) { }
        public GameLogic_MovableSceneObject_MoveSpeedChangeCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Single param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Single param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Unlike the void wrappers, this one turns the Lua function's result into the C# return value,
    /// so the script is expected to return a boolean, which is type-checked on the way back.
    /// </summary>
    class GameState_Command_AnyCommand_UpdateCallback_Event : LuaDelegate
    {
        public GameState_Command_AnyCommand_UpdateCallback_Event(LuaFunction func) : base(func) { }
        public GameState_Command_AnyCommand_UpdateCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public bool Call(GameState.Command.Command param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            // The result is read after PCall has left it on the stack and before EndPCall ends the
            // call; reading it after EndPCall would no longer find it there.
            bool ret = func.CheckValue<bool>();
            func.EndPCall();
            return ret;
        }

        public bool CallWithSelf(GameState.Command.Command param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            // Same read-before-EndPCall order as Call, with self as the first Lua argument and the
            // command as the second.
            bool ret = func.CheckValue<bool>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Callback with no arguments: only BeginPCall, PCall and EndPCall run, plus the push of self
    /// in CallWithSelf.
    /// </summary>
    class GameState_Command_AnyCommand_CompleteCallback_Event : LuaDelegate
    {
        public GameState_Command_AnyCommand_CompleteCallback_Event(LuaFunction func) : base(func) { }
        public GameState_Command_AnyCommand_CompleteCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Predicate over a creature: the Lua function receives the creature, and its boolean answer is
    /// returned as the filter result.
    /// </summary>
    class GameLogic_PlayerAvatar_EntityFilter_Event : LuaDelegate
    {
        public GameLogic_PlayerAvatar_EntityFilter_Event(LuaFunction func) : base(func) { }
        public GameLogic_PlayerAvatar_EntityFilter_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public bool Call(GameLogic.Creature param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            bool ret = func.CheckValue<bool>();
            func.EndPCall();
            return ret;
        }

        public bool CallWithSelf(GameLogic.Creature param0)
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
    /// Asset-load callback with three arguments, pushed in this order: an object array, the loaded
    /// GameObject and its IAssetRef.
    /// </summary>
    class Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event : LuaDelegate
    {
        public Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event(LuaFunction func) : base(func) { }
        public Loaders_LoadAssetRefCallback_UnityEngine_GameObject_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Object[] param0, UnityEngine.GameObject param1, Loaders.IAssetRef param2)
        {
            func.BeginPCall();
            // The whole object array goes across as one argument rather than being spread into
            // separate Lua parameters.
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Object[] param0, UnityEngine.GameObject param1, Loaders.IAssetRef param2)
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
    /// Notification with no arguments, with the same shape as the complete callback above.
    /// </summary>
    class Loaders_NeedDownloadCallback_Event : LuaDelegate
    {
        public Loaders_NeedDownloadCallback_Event(LuaFunction func) : base(func) { }
        public Loaders_NeedDownloadCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Identical to the GameObject asset-ref wrapper except that the second argument is a Sprite.
    /// </summary>
    class Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event : LuaDelegate
    {
        public Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event(LuaFunction func) : base(func) { }
        public Loaders_LoadAssetRefCallback_UnityEngine_Sprite_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Object[] param0, UnityEngine.Sprite param1, Loaders.IAssetRef param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Object[] param0, UnityEngine.Sprite param1, Loaders.IAssetRef param2)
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
    /// Two-argument load callback that pushes the object array and then the PooledAsset.
    /// </summary>
    class Loaders_LoadSpawnPoolCallback_Event : LuaDelegate
    {
        public Loaders_LoadSpawnPoolCallback_Event(LuaFunction func) : base(func) { }
        public Loaders_LoadSpawnPoolCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Object[] param0, PoolSystem.PooledAsset param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Object[] param0, PoolSystem.PooledAsset param1)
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
    /// Like the GameObject asset-ref wrapper but without the IAssetRef argument, so the Lua
    /// function receives two values.
    /// </summary>
    class Loaders_LoadAssetCallback_UnityEngine_GameObject_Event : LuaDelegate
    {
        public Loaders_LoadAssetCallback_UnityEngine_GameObject_Event(LuaFunction func) : base(func) { }
        public Loaders_LoadAssetCallback_UnityEngine_GameObject_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Object[] param0, UnityEngine.GameObject param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Object[] param0, UnityEngine.GameObject param1)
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
    /// Forwards one int to Lua.
    /// </summary>
    class Framework_GameInterface_PlayerUserSkillRequest_Event : LuaDelegate
    {
        public Framework_GameInterface_PlayerUserSkillRequest_Event(LuaFunction func) : base(func) { }
        public Framework_GameInterface_PlayerUserSkillRequest_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int32 param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int32 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards two ints in order.
    /// </summary>
    class Framework_GameInterface_PlayerUserSkillResponse_Event : LuaDelegate
    {
        public Framework_GameInterface_PlayerUserSkillResponse_Event(LuaFunction func) : base(func) { }
        public Framework_GameInterface_PlayerUserSkillResponse_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int32 param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int32 param0, System.Int32 param1)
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
    /// Pushes a long followed by an int, so the long is the first Lua parameter.
    /// </summary>
    class Framework_GameInterface_EntityUserSkillRequest_Event : LuaDelegate
    {
        public Framework_GameInterface_EntityUserSkillRequest_Event(LuaFunction func) : base(func) { }
        public Framework_GameInterface_EntityUserSkillRequest_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int64 param0, System.Int32 param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int64 param0, System.Int32 param1)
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
    /// Three arguments of different widths (long, int, byte) are pushed in declaration order. The
    /// Lua function sees them as its first, second and third parameters, or as its second to fourth
    /// when self is pushed.
    /// </summary>
    class Framework_GameInterface_EntityUserSkillResponse_Event : LuaDelegate
    {
        public Framework_GameInterface_EntityUserSkillResponse_Event(LuaFunction func) : base(func) { }
        public Framework_GameInterface_EntityUserSkillResponse_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int64 param0, System.Int32 param1, System.Byte param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int64 param0, System.Int32 param1, System.Byte param2)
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
    /// Forwards three int arguments in order.
    /// </summary>
    class UnityEngine_Events_UnityAction_int_int_int_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_int_int_int_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_int_int_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards one int and two uint values in order.
    /// </summary>
    class UnityEngine_Events_UnityAction_int_uint_uint_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_int_uint_uint_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_int_uint_uint_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int32 param0, System.UInt32 param1, System.UInt32 param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int32 param0, System.UInt32 param1, System.UInt32 param2)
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
    /// Forwards one int and two long values in order; nothing is returned.
    /// </summary>
    class UnityEngine_Events_UnityAction_int_long_long_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_int_long_long_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_int_long_long_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(System.Int32 param0, System.Int64 param1, System.Int64 param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.Int32 param0, System.Int64 param1, System.Int64 param2)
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
}
