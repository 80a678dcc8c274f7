/*
 * A chat message with text, channel, sender info and the local time it was received.
 */
using System;

namespace Framework
{
    public class ChatStruct : ChatMessageBase
    {
        public string msg;
        public int channelID;
        public ChatActorInfo actorInfo;
        public DateTime receiveTime;

        public ChatStruct(eChatMessageType type)
        {
            Reset(type);
        }

        /// <summary>
        /// Lets one instance be reused: it sets the type and clears the rest, stamping receiveTime
        /// with DateTime.Now.
        /// </summary>
        public void Reset(eChatMessageType type)
        {
            _msgType = type;
            id = 0;
            msg = string.Empty;
            channelID = 0;
            actorInfo = null;
            receiveTime = DateTime.Now;
        }
    }
}
