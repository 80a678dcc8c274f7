/*
 * Defines the payload records read from NetPacket, plus one location record that can also be
 * written back. Each type reads its fields with a fixed sequence of typed reads in Parse. The
 * static Create builds a new instance and calls Parse, so nested records such as player buffs and
 * their effects are decoded one after another from the same packet. Parse order, not field
 * declaration order, defines the wire layout. Buff records also stamp Unity's Time.time when
 * parsed, and GetRemainTime uses that stamp to count down the remaining duration.
 */
using System.Collections.Generic;
namespace NetWorkUnit
{
    /// <summary>
    /// One player record: a long fixed block of scalar fields, then a name string, then two
    /// byte-counted lists.
    /// </summary>
    public class OtherPlayerStruct
    {
        public int id;
        public long handle;
        public byte isTeleported;
        public int x;
        public int y;
        public int tx;
        public int ty;
        public int modelid;
        public ulong hp;
        public uint mp;
        public ulong maxHP;
        public uint maxMP;
        public ushort moveSpeed;
        public byte gender;
        public byte job;
        public byte level;
        public int weaponModel;
        public int mountModel;
        public int wingEffect;
        public int weaponType;
        public int social;
        public ushort icon;
        public ushort attackSpeed;
        public uint fightValue;
        public ushort dir;
        public uint state;
        public uint playerState;
        public uint stand;
        public byte campID;
        public int campTitleID;
        public int VIPAndPK;
        public int teamID;
        public int QQInfo;
        public uint hatEffect;
        public int jingjieTitle;
        public int strEffID;
        public int gemEffID;
        public ushort usingSkill;
        public byte usingSkillLevel;
        public int usingSkillTimeleft;
        public int rapidSpeed;
        public int nameColor;
        public string name;
        public int serverid;
        public byte buffcount;
        public List<otherPlayerbufferStruct> buffs;
        public byte effcount;
        public List<effectStruct> effs;
        /// <summary>
        /// Reads strictly in wire order. serverid is read before nameColor, the reverse of their
        /// declaration order, so reordering the reads to match the declarations would misalign
        /// every later field.
        /// </summary>
        public void Parse(NetPacket np)
        {
            id = np.ReadInt();
            handle = np.ReadInt64();
            isTeleported = np.ReadByte();
            x = np.ReadInt();
            y = np.ReadInt();
            tx = np.ReadInt();
            ty = np.ReadInt();
            modelid = np.ReadInt();
            hp = np.ReadUInt64();
            mp = np.ReadUInt();
            maxHP = np.ReadUInt64();
            maxMP = np.ReadUInt();
            moveSpeed = np.ReadUShort();
            gender = np.ReadByte();
            job = np.ReadByte();
            level = np.ReadByte();
            weaponModel = np.ReadInt();
            mountModel = np.ReadInt();
            wingEffect = np.ReadInt();
            weaponType = np.ReadInt();
            social = np.ReadInt();
            icon = np.ReadUShort();
            attackSpeed = np.ReadUShort();
            fightValue = np.ReadUInt();
            dir = np.ReadUShort();
            state = np.ReadUInt();
            playerState = np.ReadUInt();
            stand = np.ReadUInt();
            campID = np.ReadByte();
            campTitleID = np.ReadInt();
            VIPAndPK = np.ReadInt();
            teamID = np.ReadInt();
            QQInfo = np.ReadInt();
            hatEffect = np.ReadUInt();
            jingjieTitle = np.ReadInt();
            strEffID = np.ReadInt();
            gemEffID = np.ReadInt();
            usingSkill = np.ReadUShort();
            usingSkillLevel = np.ReadByte();
            usingSkillTimeleft = np.ReadInt();
            rapidSpeed = np.ReadInt();
            serverid = np.ReadInt();
            nameColor = np.ReadInt();
            name = np.ReadString();
            // Counts are single bytes, so each list holds at most 255 entries. New lists are
            // created on every Parse, so a list reference taken before a reparse keeps the earlier
            // contents.
            buffcount = np.ReadByte();
            buffs = new List<otherPlayerbufferStruct>();
            for (int i = 0; i < buffcount; ++i)
            {
                otherPlayerbufferStruct temp = otherPlayerbufferStruct.Create(np);
                buffs.Add(temp);
            }
            effcount = np.ReadByte();
            effs = new List<effectStruct>();
            for (int i = 0; i < effcount; ++i)
            {
                effectStruct temp = effectStruct.Create(np);
                effs.Add(temp);
            }
        }
    }

    public partial class TianFuStruct
    {
        public byte id;
        public byte level;
        /// <summary>
        /// Returns a fresh object filled by Parse from the packet.
        /// </summary>
        public static TianFuStruct Create(NetPacket pack)
        {
            TianFuStruct to = new TianFuStruct();
            to.Parse(pack);
            return to;
        }
    }

    /// <summary>
    /// One attribute entry: a 1-byte type followed by a 4-byte unsigned value.
    /// </summary>
    public class attributeStruct
    {
        /// <summary>
        /// Equals 1000, the reciprocal of int_precision.
        /// </summary>
        public const float float_precision = 1000f;
        /// <summary>
        /// Scale for values sent as thousandths: ToFloat(1500) gives about 1.5 and ToFloat(-250)
        /// gives about -0.25.
        /// </summary>
        public const float int_precision = 1 / 1000f;
        public byte attr_type;
        public uint attr_value;

        public void Parse(NetPacket pack)
        {
            attr_type = pack.ReadByte();
            attr_value = pack.ReadUInt();
        }
        /// <summary>
        /// The integer is converted to float before scaling, so magnitudes above 16,777,216 are
        /// rounded first.
        /// </summary>
        public static float ToFloat(int value)
        {
            return value * int_precision;
        }
        /// <summary>
        /// The unsigned overload lets uint values above int.MaxValue scale without wrapping
        /// negative.
        /// </summary>
        public static float ToFloat(uint value)
        {
            return value * int_precision;
        }

        public static attributeStruct Create(NetPacket pack)
        {
            attributeStruct to = new attributeStruct();
            to.Parse(pack);
            return to;
        }
    }
    public partial class petListInfo
    {
        public int petguid;
        public byte type;
        public byte type_2;
        public int petID;
        public string name;
        public int modelID;
        public ushort level;
        public int exp;
        public byte sex;
        public ushort a_quality;
        public ushort d_quality;
        public ushort hp_quality;
        public byte status;
        public short face_score;
        /// <summary>
        /// Returns a fresh object filled by this type's Parse.
        /// </summary>
        public static petListInfo Create(NetPacket pack)
        {
            petListInfo to = new petListInfo();
            to.Parse(pack);
            return to;
        }
    }
    public partial class petteamstruct
    {
        public byte teamid;
        public byte teamtype;
        public byte curteamflag;
        public byte petcount;
        public int petguid1;
        public int petguid2;
        public int petguid3;
        public static petteamstruct Create(NetPacket pack)
        {
            petteamstruct to = new petteamstruct();
            to.Parse(pack);
            return to;
        }
    }
    public partial class skillStruct
    {
        public ushort id;
        public byte level;
        public int cd;

        public static skillStruct Create(NetPacket pack)
        {
            skillStruct to = new skillStruct();
            to.Parse(pack);
            return to;
        }
    }

    public class JueXueStruct
    {
        public int juexueId;
        public byte level;
        public int exp;

        public void Parse(NetPacket pack)
        {
            juexueId = pack.ReadInt();
            level = pack.ReadByte();
            exp = pack.ReadInt();
        }
        public static JueXueStruct Create(NetPacket pack)
        {
            JueXueStruct to = new JueXueStruct();
            to.Parse(pack);
            return to;
        }
    }
    /// <summary>
    /// Wire order is type, id, count, which differs from the declaration order. Parse never sets
    /// recv_time, so it stays 0 unless a caller sets it.
    /// </summary>
    public class awardStruct
    {
        public int id;
        public int count;
        public byte type;
        public float recv_time;

        public void Parse(NetPacket pack)
        {
            type = pack.ReadByte();
            id = pack.ReadInt();
            count = pack.ReadInt();
        }
        public static awardStruct Create(NetPacket pack)
        {
            awardStruct to = new awardStruct();
            to.Parse(pack);
            return to;
        }
    }
    public class chatvipinfo
    {
        public byte type;
        public byte level;

        public void Parse(NetPacket pack)
        {
            type = pack.ReadByte();
            level = pack.ReadByte();
        }
        public static chatvipinfo Create(NetPacket pack)
        {
            chatvipinfo to = new chatvipinfo();
            to.Parse(pack);
            return to;
        }
    }
    /// <summary>
    /// Three 4-byte fields; OtherPlayerStruct reads a byte-counted list of these.
    /// </summary>
    public class effectStruct
    {
        public uint type;
        public int id;
        public int left_time;

        public void Parse(NetPacket pack)
        {
            type = pack.ReadUInt();
            id = pack.ReadInt();
            left_time = pack.ReadInt();
        }
        public static effectStruct Create(NetPacket pack)
        {
            effectStruct to = new effectStruct();
            to.Parse(pack);
            return to;
        }
    }
    public class locationStruct
    {
        public long handle;
        public int x;
        public int y;

        public void Parse(NetPacket pack)
        {
            handle = pack.ReadInt64();
            x = pack.ReadInt();
            y = pack.ReadInt();
        }
        /// <summary>
        /// Writes the same three fields in the same order Parse reads them, so a written location
        /// reads back identically through Parse.
        /// </summary>
        public void Write(NetPacket np)
        {
            np.WriteInt64(handle);
            np.WriteInt(x);
            np.WriteInt(y);
        }

        public static locationStruct Create(NetPacket pack)
        {
            locationStruct to = new locationStruct();
            to.Parse(pack);
            return to;
        }
    }

    /// <summary>
    /// A buff with its timing. reset_time is in milliseconds, which is why GetRemainTime scales it
    /// by MSEC_TO_SEC.
    /// </summary>
    public class otherPlayerbufferStruct
    {
        public const float MSEC_TO_SEC = 0.001f;
        public long src_handle;
        public long buff_handle;
        public int id;
        public int reset_time;
        public ushort interval;
        public byte layer;
        public byte level;
        public byte count;
        public List<otherPlayerbufferStruct_Effect> effects;
        public float recv_time;

        public void Parse(NetPacket pack)
        {
            src_handle = pack.ReadInt64();
            buff_handle = pack.ReadInt64();
            id = pack.ReadInt();
            reset_time = pack.ReadInt();
            interval = pack.ReadUShort();
            layer = pack.ReadByte();
            level = pack.ReadByte();
            // This byte bounds the effect loop below, so one buff carries at most 255 effects.
            count = pack.ReadByte();
            effects = new List<otherPlayerbufferStruct_Effect>();
            for (int i = 0; i < count; ++i)
            {
                effects.Add(otherPlayerbufferStruct_Effect.Create(pack));
            }
            // Stamped on Unity's scaled clock when the packet is decoded, so the countdown starts
            // at parse time, and changes to Time.timeScale speed it up or slow it down.
            recv_time = UnityEngine.Time.time;
        }

        public static otherPlayerbufferStruct Create(NetPacket pack)
        {
            otherPlayerbufferStruct to = new otherPlayerbufferStruct();
            to.Parse(pack);
            return to;
        }

        /// <summary>
        /// A negative reset_time is returned as negative seconds with no countdown, e.g. -1000
        /// gives -1. Otherwise the result is reset_time/1000 minus the seconds since parse, floored
        /// at 0. Example: reset_time 5000, parsed at Time.time 10: at 12 the result is 5 - 2 = 3,
        /// and at 16 it is 0.
        /// </summary>
        public float GetRemainTime()
        {
            if (reset_time < 0)
                return reset_time * MSEC_TO_SEC;
            return UnityEngine.Mathf.Max(reset_time * MSEC_TO_SEC - (UnityEngine.Time.time - recv_time), 0);
        }
    }
    public class otherPlayerbufferStruct_Effect
    {
        public byte type;
        public byte data_type;
        public ulong combi_data;

        public void Parse(NetPacket pack)
        {
            type = pack.ReadByte();
            data_type = pack.ReadByte();
            combi_data = pack.ReadUInt64();
        }

        public static otherPlayerbufferStruct_Effect Create(NetPacket pack)
        {
            otherPlayerbufferStruct_Effect to = new otherPlayerbufferStruct_Effect();
            to.Parse(pack);
            return to;
        }

    }

}
