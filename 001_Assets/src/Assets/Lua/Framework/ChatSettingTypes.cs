/*
 * Plain data holders and enums used by the chat code.
 */
using System;

namespace Framework
{
    public class ButtomChatPannelSetting
    {
        public int ChannelIndex;
        public bool IsShow;
    }

    public class NoticeType
    {
        public int Type;
        public int Title;
        public byte Pos;
    }

    [Flags]
    public enum SystemMessageType : byte
    {
        /// <summary>
        /// SystemMessageType is a flags byte: 1 &lt;&lt; 4 is 16 and 1 &lt;&lt; 5 is 32. Both can
        /// be set together, so test each one with a bitwise AND.
        /// </summary>
        eShowPosDialog = 1 << 4,
        eChatWindow = 1 << 5,
    }

    public enum SendVoiceType
    {
        Common,
        FromVoice,
    }

    public class Ponticello
    {
        /// <summary>
        /// Field initializers give the defaults: index 1, tempo 1, pitch 0.
        /// </summary>
        public int Index = 1;
        public float Tmpo = 1f;
        public float Pitch = 0f;
    }

    public class LianXiRenItem
    {
        public uint ActorId;
        public byte Job;
        public string Name;
        public int Level;
        public byte Icon;
        public DateTime LastChatTime;
        public bool HasUnReadMsg;
    }
}
