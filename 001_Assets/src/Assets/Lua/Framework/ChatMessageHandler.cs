/*
 * Receives chat messages as a registered chat handler and passes each one to the Lua window
 * component on the same object, under the event name OnRecvChatMessage. While Pause is set,
 * incoming messages are held in a pending list, and an open chat window shows how many are
 * waiting. Clearing Pause delivers them in arrival order. Changing channel discards whatever is
 * pending. Sending goes through ChatInterface, which picks the private or public call depending on
 * whether the current channel is the private one.
 */
using System.Collections.Generic;
using Lua;

namespace Framework
{
    public class ChatMessageHandler : ChatHandlerBase
    {
        public const string LuaReceiveEvent = "OnRecvChatMessage";

        /// <summary>
        /// Messages received while paused, oldest first. The list is emptied after replay or on a
        /// channel change.
        /// </summary>
        readonly List<ChatStruct> m_Pending = new List<ChatStruct>();
        bool m_Pause;

        public bool Pause
        {
            get { return m_Pause; }
            set
            {
                // Setting true only stores the flag. Setting false replays every held message in
                // order and then clears the list, so none is delivered twice.
                m_Pause = value;
                if (m_Pause)
                {
                    return;
                }
                for (int i = 0; i < m_Pending.Count; i++)
                {
                    Deliver(m_Pending[i]);
                }
                m_Pending.Clear();
            }
        }

        public void SetCurrentChannel(int channel)
        {
            CurrentChannel = channel;
            // Pending messages are discarded here, not delivered, when the channel changes.
            m_Pending.Clear();
        }

        // kind 1 sends the text, kind 2 the voice just recorded (seconds long), to the current channel.
        public bool Req_SendAnyMessage(string text, int kind, int seconds)
        {
            // For voice, the public flag is the inverse of this, and a private chat target is
            // passed only on the private channel.
            bool isPrivate = CurrentChannel == (int)eChatChannel.ePrivate;
            // Any kind other than 2 takes the text path, which returns false for null or empty
            // text.
            if (kind == 2)
            {
                if (ChatInterface.Instance == null)
                {
                    return false;
                }
                ChatInterface.Instance.StartVoiceHand(seconds, !isPrivate, CurrentChannel, isPrivate ? ChatInterface.Instance.CurrentPrivateChatTarget : null);
                // True only means the voice send was started. Its outcome is not reported back
                // through this return value.
                return true;
            }
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            if (isPrivate)
            {
                return ChatInterface.Req_SendPrivateMsg(text);
            }
            return ChatInterface.Req_SendPublicMsg(CurrentChannel, text);
        }

        public bool Req_SendPublicMessage(int channel, string msg, bool needMoney)
        {
            return ChatInterface.Req_SendPublicMsg(channel, msg, needMoney);
        }

        public override void OnRecvChatMessage(ChatStruct o, string handlerName = "")
        {
            // While paused, the message is queued and the open chat window gets the queue length
            // as its new-message count. For example, three messages arriving while paused set it
            // to 1, then 2, then 3.
            if (m_Pause)
            {
                m_Pending.Add(o);
                if (GameLogic.GUI.ChatWindow.Instance != null)
                {
                    GameLogic.GUI.ChatWindow.Instance.SetNewMessageNum(m_Pending.Count);
                }
                return;
            }
            Deliver(o);
        }

        /// <summary>
        /// Only chat messages are registered in regEvent, so this body stays empty.
        /// </summary>
        public override void OnRecvSystemMessage(SystemMessage o, string handlerName = "")
        {
        }

        void Deliver(ChatStruct o)
        {
            // The Lua window is looked up on each delivery. If this object has none, the message
            // is dropped.
            VELNOZOWindowLua window = GetComponent<VELNOZOWindowLua>();
            if (window != null)
            {
                window.Call(LuaReceiveEvent, o);
            }
        }

        protected override void regEvent()
        {
            // registerEvent keeps registration to once. With no ChatInterface instance, nothing is
            // registered and the flag stays false, so a later call can try again.
            if (registerEvent || ChatInterface.Instance == null)
            {
                return;
            }
            ChatInterface.RegisterChatMessageHandlers(this);
            registerEvent = true;
        }

        protected override void unregEvent()
        {
            if (!registerEvent || ChatInterface.Instance == null)
            {
                return;
            }
            ChatInterface.UnRegisterChatMessageHandlers(this);
            registerEvent = false;
        }
    }
}
