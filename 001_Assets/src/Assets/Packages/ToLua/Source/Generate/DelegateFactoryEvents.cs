/*
 * Nested LuaDelegate subclasses of DelegateFactory that forward a C# callback's arguments to a
 * stored Lua function. Each class has a Call method for a plain function and a CallWithSelf method
 * that first pushes the stored table, so a Lua method written with colon syntax receives that
 * table as self. Every method runs the same sequence: BeginPCall, push each argument in
 * declaration order with PushGeneric, PCall, then EndPCall. No method reads a result back, because
 * every signature here returns void. Which constructor was used decides whether a table is kept
 * for CallWithSelf.
 */
using System;
using LuaInterface;

public partial class DelegateFactory
{
    /// <summary>
    /// Target for a callback with an int and two ulong values; the three are pushed in declaration
    /// order, so Lua sees them as its first, second and third parameters.
    /// </summary>
    class UnityEngine_Events_UnityAction_int_ulong_ulong_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_int_ulong_ulong_Event(LuaFunction func) : base(func) { }
        /// <summary>
        /// Two-argument form: the base class also receives the table that CallWithSelf pushes ahead
        /// of the arguments.
        /// </summary>
        public UnityEngine_Events_UnityAction_int_ulong_ulong_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(int param0, ulong param1, ulong param2)
        {
            // BeginPCall opens the call, each push adds the next argument, PCall runs the function
            // on what was pushed since BeginPCall, and EndPCall closes what BeginPCall opened; the
            // steps keep this order so that the pushed values arrive as arguments.
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Used when a table is bound: the same sequence as Call, with one extra push at the front.
        /// </summary>
        public void CallWithSelf(int param0, ulong param1, ulong param2)
        {
            func.BeginPCall();
            // self goes on before the arguments, so it arrives as the first parameter:
            // CallWithSelf(1, 2, 3) calls the function as f(self, 1, 2, 3), while Call(1, 2, 3)
            // calls f(1, 2, 3).
            func.Push(self);
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Target for a callback taking an object array and a SpriteAnimation.
    /// </summary>
    class Loaders_LoadAssetCallback_SpriteAnimation_Event : LuaDelegate
    {
        public Loaders_LoadAssetCallback_SpriteAnimation_Event(LuaFunction func) : base(func) { }
        public Loaders_LoadAssetCallback_SpriteAnimation_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(object[] param0, SpriteAnimation param1)
        {
            func.BeginPCall();
            // The array is one PushGeneric call, so Lua receives it as a single argument rather
            // than as one value per element.
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(object[] param0, SpriteAnimation param1)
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
    /// Target for a four-argument callback: two ints and then two strings, forwarded in that order.
    /// </summary>
    class Helpers_ResourceHelper_OnDownloadCallback_Event : LuaDelegate
    {
        public Helpers_ResourceHelper_OnDownloadCallback_Event(LuaFunction func) : base(func) { }
        public Helpers_ResourceHelper_OnDownloadCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(int param0, int param1, string param2, string param3)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0, int param1, string param2, string param3)
        {
            func.BeginPCall();
            // As in the other CallWithSelf methods, self raises the argument count, here to five,
            // and moves param0 to the second position.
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
    /// Target for a callback of two ints.
    /// </summary>
    class System_Action_int_int_Event : LuaDelegate
    {
        public System_Action_int_int_Event(LuaFunction func) : base(func) { }
        public System_Action_int_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Target for a callback of int, bool, int and string; the bool is pushed as its own argument
    /// between the two ints.
    /// </summary>
    class Helpers_ResourceHelper_OnHttpReceivedCallback_Event : LuaDelegate
    {
        public Helpers_ResourceHelper_OnHttpReceivedCallback_Event(LuaFunction func) : base(func) { }
        public Helpers_ResourceHelper_OnHttpReceivedCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Push order fixes the argument positions: Call(7, true, 2, "x") gives the Lua function 7,
        /// true, 2 and "x" as its first to fourth parameters.
        /// </summary>
        public void Call(int param0, bool param1, int param2, string param3)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PushGeneric(param3);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0, bool param1, int param2, string param3)
        {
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
    /// Target for a callback of float, string and float.
    /// </summary>
    class System_Action_float_string_float_Event : LuaDelegate
    {
        public System_Action_float_string_float_Event(LuaFunction func) : base(func) { }
        public System_Action_float_string_float_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(float param0, string param1, float param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(float param0, string param1, float param2)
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
    /// Target for a callback of a string followed by two ints.
    /// </summary>
    class System_Action_string_int_int_Event : LuaDelegate
    {
        public System_Action_string_int_int_Event(LuaFunction func) : base(func) { }
        public System_Action_string_int_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(string param0, int param1, int param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0, int param1, int param2)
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
    /// Target for a callback of a string and an int; it has the same shape as the previous class
    /// without the last int.
    /// </summary>
    class System_Action_string_int_Event : LuaDelegate
    {
        public System_Action_string_int_Event(LuaFunction func) : base(func) { }
        public System_Action_string_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(string param0, int param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0, int param1)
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
    /// Target for a UnityAction that takes one GameObject.
    /// </summary>
    class UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_UnityEngine_GameObject_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Target for a callback of a byte and a long, pushed with PushGeneric in that order.
    /// </summary>
    class Framework_DropObjectInterface_OnRecvDropObjectPickup_Event : LuaDelegate
    {
        public Framework_DropObjectInterface_OnRecvDropObjectPickup_Event(LuaFunction func) : base(func) { }
        public Framework_DropObjectInterface_OnRecvDropObjectPickup_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The byte is pushed first and the long second; with self they move to the second and
        /// third positions.
        /// </summary>
        public void Call(byte param0, long param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(byte param0, long param1)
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
    /// Target for a callback taking one Framework.MovieAnimationStage.Playback value, passed to Lua
    /// as a single argument.
    /// </summary>
    class Framework_MovieAnimationStage_PlaybackDelegate_Event : LuaDelegate
    {
        public Framework_MovieAnimationStage_PlaybackDelegate_Event(LuaFunction func) : base(func) { }
        public Framework_MovieAnimationStage_PlaybackDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(Framework.MovieAnimationStage.Playback param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Framework.MovieAnimationStage.Playback param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Target for a callback with no parameters.
    /// </summary>
    class Framework_MovieAnimationStage_VoidDelegate_Event : LuaDelegate
    {
        public Framework_MovieAnimationStage_VoidDelegate_Event(LuaFunction func) : base(func) { }
        public Framework_MovieAnimationStage_VoidDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call()
        {
            // With nothing pushed between BeginPCall and PCall, the function runs with no
            // arguments.
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            // The table is the only value pushed, so the Lua function gets self and nothing else.
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Target for a callback carrying one Framework.SystemMessage.
    /// </summary>
    class Framework_ChatInterface_OnRecvSystemMessage_Event : LuaDelegate
    {
        public Framework_ChatInterface_OnRecvSystemMessage_Event(LuaFunction func) : base(func) { }
        public Framework_ChatInterface_OnRecvSystemMessage_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(Framework.SystemMessage param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Framework.SystemMessage param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Target for a callback carrying one Framework.ChatStruct.
    /// </summary>
    class Framework_ChatInterface_OnRecvPublicChatStruct_Event : LuaDelegate
    {
        public Framework_ChatInterface_OnRecvPublicChatStruct_Event(LuaFunction func) : base(func) { }
        public Framework_ChatInterface_OnRecvPublicChatStruct_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(Framework.ChatStruct param0)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Framework.ChatStruct param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.PushGeneric(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Target for a callback of a single int.
    /// </summary>
    class Framework_SkillInterface_PlayerUserSkillRequest_Event : LuaDelegate
    {
        public Framework_SkillInterface_PlayerUserSkillRequest_Event(LuaFunction func) : base(func) { }
        public Framework_SkillInterface_PlayerUserSkillRequest_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Target for a callback of two ints; its methods match System_Action_int_int_Event step for
    /// step.
    /// </summary>
    class Framework_SkillInterface_PlayerUserSkillResponse_Event : LuaDelegate
    {
        public Framework_SkillInterface_PlayerUserSkillResponse_Event(LuaFunction func) : base(func) { }
        public Framework_SkillInterface_PlayerUserSkillResponse_Event(LuaFunction func, LuaTable self) : base(func, self) { }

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
    /// Target for a callback of a long and an int.
    /// </summary>
    class Framework_SkillInterface_EntityUserSkillRequest_Event : LuaDelegate
    {
        public Framework_SkillInterface_EntityUserSkillRequest_Event(LuaFunction func) : base(func) { }
        public Framework_SkillInterface_EntityUserSkillRequest_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(long param0, int param1)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(long param0, int param1)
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
    /// Target for a callback of long, int and byte, which Lua receives as three arguments, or as
    /// four with self.
    /// </summary>
    class Framework_SkillInterface_EntityUserSkillResponse_Event : LuaDelegate
    {
        public Framework_SkillInterface_EntityUserSkillResponse_Event(LuaFunction func) : base(func) { }
        public Framework_SkillInterface_EntityUserSkillResponse_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public void Call(long param0, int param1, byte param2)
        {
            func.BeginPCall();
            func.PushGeneric(param0);
            func.PushGeneric(param1);
            func.PushGeneric(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(long param0, int param1, byte param2)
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
