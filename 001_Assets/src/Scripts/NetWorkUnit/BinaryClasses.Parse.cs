/*
 * Fills message records from a NetPacket by reading fields in a fixed order and width. Each Parse
 * advances the packet's read position past exactly its own fields. The line order and read type
 * must therefore match the byte layout of the incoming message, because swapping two lines or
 * widening one shifts every later field.
 */
namespace NetWorkUnit
{
    public partial class TianFuStruct
    {
        public void Parse(NetPacket pack)
        {
            id = pack.ReadByte();
            level = pack.ReadByte();
        }
    }

    public partial class petListInfo
    {
        public void Parse(NetPacket pack)
        {
            petguid = pack.ReadInt();
            type = pack.ReadByte();
            type_2 = pack.ReadByte();
            petID = pack.ReadInt();
            name = pack.ReadString();
            modelID = pack.ReadInt();
            level = pack.ReadUShort();
            exp = pack.ReadInt();
            sex = pack.ReadByte();
            a_quality = pack.ReadUShort();
            d_quality = pack.ReadUShort();
            hp_quality = pack.ReadUShort();
            status = pack.ReadByte();
            face_score = pack.ReadShort();
        }
    }

    public partial class petteamstruct
    {
        public void Parse(NetPacket pack)
        {
            teamid = pack.ReadByte();
            teamtype = pack.ReadByte();
            curteamflag = pack.ReadByte();
            petcount = pack.ReadByte();
            // All three guid slots are read whatever petcount holds, so this record always has the
            // same length in the packet.
            petguid1 = pack.ReadInt();
            petguid2 = pack.ReadInt();
            petguid3 = pack.ReadInt();
        }
    }

    public partial class skillStruct
    {
        public void Parse(NetPacket pack)
        {
            id = pack.ReadUShort();
            level = pack.ReadByte();
            cd = pack.ReadInt();
        }
    }
}
