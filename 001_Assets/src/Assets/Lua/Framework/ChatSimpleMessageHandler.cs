/*
 * Forwards both chat and system messages to the Lua window component on the same object, under the
 * events OnRecvChatMessage and OnRecvSystemMessage. The static switch IsNotAppendChatBox is shared
 * by every instance and silences both paths at once. Registration with ChatInterface covers both
 * message kinds and happens once per instance, guarded by registerEvent.
 */
using Lua;

namespace Framework
{
    public class ChatSimpleMessageHandler : ChatHandlerBase
    {
        public const string LuaChatEvent = "OnRecvChatMessage";
        public const string LuaSystemEvent = "OnRecvSystemMessage";

        /// <summary>
        /// Because it is static, setting it affects every instance. Messages that arrive while it
        /// is set are dropped, not queued.
        /// </summary>
        public static bool IsNotAppendChatBox;

        public override void OnRecvChatMessage(ChatStruct o, string handlerName = "")
        {
            if (IsNotAppendChatBox)
            {
                return;
            }
            VELNOZOWindowLua window = GetComponent<VELNOZOWindowLua>();
            if (window != null)
            {
                window.Call(LuaChatEvent, o);
            }
        }

        public override void OnRecvSystemMessage(SystemMessage o, string handlerName = "")
        {
            if (IsNotAppendChatBox)
            {
                return;
            }
            // If there is no Lua window on this object, the message is dropped.
            VELNOZOWindowLua window = GetComponent<VELNOZOWindowLua>();
            if (window != null)
            {
                window.Call(LuaSystemEvent, o);
            }
        }

        protected override void regEvent()
        {
            // With no ChatInterface instance, the flag stays false, so a later call can still
            // register.
            if (registerEvent || ChatInterface.Instance == null)
            {
                return;
            }
            ChatInterface.RegisterChatMessageHandlers(this);
            ChatInterface.RegisterSystemMessageHandlers(this);
            registerEvent = true;
        }

        protected override void unregEvent()
        {
            // Both kinds are unregistered together. With no ChatInterface instance, the flag stays
            // true, so a later call can still unregister.
            if (!registerEvent || ChatInterface.Instance == null)
            {
                return;
            }
            ChatInterface.UnRegisterChatMessageHandlers(this);
            ChatInterface.UnRegisterSystemMessageHandlers(this);
            registerEvent = false;
        }
    }
}
