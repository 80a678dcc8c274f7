/*
 * A chat channel that keeps at most MaxBuf recent messages, oldest first.
 */
using System.Collections.Generic;
using Common;

namespace Framework
{
    public class VisiableChatChannel
    {
        public int ChannelID;
        public int MaxBuf = 20;
        public List<int> AcceptChannels = new List<int>();

        private readonly RefList<ChatMessageBase> mMessages = new RefList<ChatMessageBase>();

        public void Enqueue(ChatMessageBase message)
        {
            mMessages.Add(message);
            // The oldest go first: with MaxBuf 20 the 21st message drops the first; MaxBuf 0
            // empties the list, the new message included.
            while (mMessages.Count > MaxBuf && mMessages.Count > 0)
            {
                mMessages.RemoveAt(0);
            }
        }

        public RefList<ChatMessageBase> GetMessageList()
        {
            // Returns the channel's own list, not a copy.
            return mMessages;
        }

        public void Cleanup()
        {
            mMessages.Clear();
        }
    }
}
