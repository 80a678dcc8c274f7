/*
 * Builds a chat player's info from a network packet by reading its fields in the fixed order the
 * sender writes them.
 */
using NetWorkUnit;

namespace Framework
{
    public class ChatPlayerInfoStruct
    {
        public uint ActorID;
        public int ServerID;
        public string ActorName;
        public ushort ActorLevel;
        public byte Job;
        public byte Icon;
        public byte VIPAct;
        public byte VIPLevel;

        public static ChatPlayerInfoStruct CreateChatPlayInfoStruct(NetPacket np)
        {
            ChatPlayerInfoStruct info = new ChatPlayerInfoStruct();
            info.ActorID = np.ReadUInt();
            info.ServerID = np.ReadInt();
            info.ActorName = np.ReadString();
            info.ActorLevel = np.ReadUShort();
            info.Job = np.ReadByte();
            info.Icon = np.ReadByte();
            // These two values sit between the icon and the VIP bytes. They are read only to move
            // past them, so the read order must match the packet layout exactly or every later
            // field shifts.
            np.ReadInt();
            np.ReadByte();
            info.VIPAct = np.ReadByte();
            info.VIPLevel = np.ReadByte();
            return info;
        }
    }
}
