/*
 * A system chat message whose display position comes from the notice table for its type.
 */
namespace Framework
{
    public class SystemMessage : ChatMessageBase
    {
        public byte type;
        public string msg;
        public byte show_pos;

        public SystemMessage(byte type, string msg)
        {
            _msgType = eChatMessageType.eSystem;
            this.type = type;
            this.msg = msg;
            NoticeType notice;
            // A type missing from NoticeTypeDic leaves show_pos at 0.
            if (ChatInterface.NoticeTypeDic.TryGetValue(type, out notice))
            {
                show_pos = notice.Pos;
            }
        }
    }
}
