using System;

namespace Framework
{
    // Whether a channel's button shows in the chat window's bottom panel.
    public class ButtomChatPannelSetting
    {
        public int ChannelIndex;
        public bool IsShow;
    }

    // How a kind of system notice is shown: Pos holds its SystemMessageType flags.
    public class NoticeType
    {
        public int Type;
        public int Title;
        public byte Pos;
    }

    // Where a system notice is shown: one bit per show position (bit n is ChatInterface's tt* value n).
    [Flags]
    public enum SystemMessageType : byte
    {
        eShowPosDialog = 1 << 4,
        eChatWindow = 1 << 5,
    }

    // How a chat message was written, as sent to the server.
    public enum SendVoiceType
    {
        Common,
        FromVoice,
    }

    // The voice changer for recorded speech: speaker index (1 is the speaker's own voice), tempo rate and pitch in semitones.
    public class Ponticello
    {
        public int Index = 1;
        public float Tmpo = 1f;
        public float Pitch = 0f;
    }

    // A private-chat contact.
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
