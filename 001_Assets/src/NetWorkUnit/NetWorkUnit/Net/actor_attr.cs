/*
 * Exposes the player-character attributes as typed properties over an indexed value store
 * inherited through creature_attr. Each getter reads one index with GetInt, GetUInt or GetULong,
 * and each setter writes the same index with the matching setter, always passing false as the
 * third argument. The indices continue from creature_attr's last index, 50, and run from 51 to
 * 123. Every ulong property is followed by an unused index. The NoToLua attribute keeps the
 * properties out of the Lua bindings, and Inspect shows them in the AdvancedInspector panel.
 */
using LuaInterface;
using AdvancedInspector;
using Newtonsoft.Json;
using Common.TypeData;

namespace NetWorkUnit
{
    /// <summary>
    /// The index range 51 to 55 is also used by monster_attr under different names and types, so
    /// what a raw index means depends on which subclass wraps the data.
    /// </summary>
    public class actor_attr : creature_attr
    {
        public actor_attr()
        {

        }
        /// <summary>
        /// Index 51 is the first one above creature_attr's fast_speed (50). In monster_attr the
        /// same index is read as title.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint weapon
        {
            get { return GetUInt( 51 ); }
            set { SetUInt( 51, value , false ); }
        }

        /// <summary>
        /// Index 52 is pet_type in monster_attr. Both subclasses read it unsigned.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint mount
        {
            get { return GetUInt( 52 ); }
            set { SetUInt( 52, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint hair
        {
            get { return GetUInt( 53 ); }
            set { SetUInt( 53, value , false ); }
        }

        /// <summary>
        /// Index 54 is read unsigned here, but monster_attr reads it signed as monster_weapon, so
        /// the same stored bits can give different numbers depending on the wrapper.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint pkMode
        {
            get { return GetUInt( 54 ); }
            set { SetUInt( 54, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint strongEffect
        {
            get { return GetUInt( 55 ); }
            set { SetUInt( 55, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint wing
        {
            get { return GetUInt( 56 ); }
            set { SetUInt( 56, value , false ); }
        }

        /// <summary>
        /// Index 57 is the last uint before the first 64-bit property.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint gem
        {
            get { return GetUInt( 57 ); }
            set { SetUInt( 57, value , false ); }
        }

        /// <summary>
        /// Index 58 is read as a 64-bit value. Index 59 is mapped by no property, and mpStore
        /// resumes at 60, so a new property must not be placed at 59.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong hpStore
        {
            get { return GetULong( 58 ); }
            set { SetULong( 58, value , false ); }
        }

        /// <summary>
        /// Although hpStore is ulong, this partner value is 32-bit, so it cannot hold values above
        /// uint.MaxValue.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint mpStore
        {
            get { return GetUInt( 60 ); }
            set { SetUInt( 60, value , false ); }
        }

        /// <summary>
        /// Index 61 is the first signed property in this class. Read through GetInt, it can come
        /// back negative.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int sex
        {
            get { return GetInt( 61 ); }
            set { SetInt( 61, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int job
        {
            get { return GetInt( 62 ); }
            set { SetInt( 62, value , false ); }
        }

        /// <summary>
        /// Index 63 is 64-bit. Index 64 is skipped, and bagVolumn continues at 65.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong exp
        {
            get { return GetULong( 63 ); }
            set { SetULong( 63, value , false ); }
        }

        /// <summary>
        /// The property name is kept as spelled, and any code that refers to it must use that
        /// spelling.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint bagVolumn
        {
            get { return GetUInt( 65 ); }
            set { SetUInt( 65, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint weekCharm
        {
            get { return GetUInt( 66 ); }
            set { SetUInt( 66, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint charm
        {
            get { return GetUInt( 67 ); }
            set { SetUInt( 67, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint guildId
        {
            get { return GetUInt( 68 ); }
            set { SetUInt( 68, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint teamId
        {
            get { return GetUInt( 69 ); }
            set { SetUInt( 69, value , false ); }
        }

        /// <summary>
        /// Index 70 is exposed as a single uint. Any packing of flags into it is not handled here.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint socialMask
        {
            get { return GetUInt( 70 ); }
            set { SetUInt( 70, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint jumpPower
        {
            get { return GetUInt( 71 ); }
            set { SetUInt( 71, value , false ); }
        }

        /// <summary>
        /// Index 72 is 64-bit, index 73 is left unmapped, and storeVolume follows at 74.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong sysOpenState
        {
            get { return GetULong( 72 ); }
            set { SetULong( 72, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint storeVolume
        {
            get { return GetUInt( 74 ); }
            set { SetUInt( 74, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint anger
        {
            get { return GetUInt( 75 ); }
            set { SetUInt( 75, value , false ); }
        }

        /// <summary>
        /// Index 76 sits in the unsigned run from 74 to 80.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint qqVIP
        {
            get { return GetUInt( 76 ); }
            set { SetUInt( 76, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint recharge
        {
            get { return GetUInt( 77 ); }
            set { SetUInt( 77, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint actorState
        {
            get { return GetUInt( 78 ); }
            set { SetUInt( 78, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint hunQi
        {
            get { return GetUInt( 79 ); }
            set { SetUInt( 79, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint camp
        {
            get { return GetUInt( 80 ); }
            set { SetUInt( 80, value , false ); }
        }

        /// <summary>
        /// Index 81 is 64-bit, index 82 is skipped, and coin sits at 83.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong bind_coin
        {
            get { return GetULong( 81 ); }
            set { SetULong( 81, value , false ); }
        }

        /// <summary>
        /// Unlike bind_coin, this value is 32-bit unsigned, so amounts above uint.MaxValue cannot
        /// be represented through this property.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint coin
        {
            get { return GetUInt( 83 ); }
            set { SetUInt( 83, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint bind_yb
        {
            get { return GetUInt( 84 ); }
            set { SetUInt( 84, value , false ); }
        }

        /// <summary>
        /// Indices 84 to 86 form a run of three uint values.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint yb
        {
            get { return GetUInt( 85 ); }
            set { SetUInt( 85, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint give_yb
        {
            get { return GetUInt( 86 ); }
            set { SetUInt( 86, value , false ); }
        }

        /// <summary>
        /// Index 87 is unsigned, so a negative value set elsewhere would read back as a large
        /// positive number.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint fightValue
        {
            get { return GetUInt( 87 ); }
            set { SetUInt( 87, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint holyRate
        {
            get { return GetUInt( 88 ); }
            set { SetUInt( 88, value , false ); }
        }

        /// <summary>
        /// Indices 88 to 91 are unsigned. Signed properties start again at 92.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint gold_drop
        {
            get { return GetUInt( 89 ); }
            set { SetUInt( 89, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint bs_damage_add
        {
            get { return GetUInt( 90 ); }
            set { SetUInt( 90, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint bs_damage_sub
        {
            get { return GetUInt( 91 ); }
            set { SetUInt( 91, value , false ); }
        }

        /// <summary>
        /// Indices 92 to 96 are read signed, 97 to 100 unsigned, and 101 to 123 signed again. A new
        /// property's type must match how its index is written elsewhere.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int lunwu_point
        {
            get { return GetInt( 92 ); }
            set { SetInt( 92, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int title_id
        {
            get { return GetInt( 93 ); }
            set { SetInt( 93, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int changeModelId
        {
            get { return GetInt( 94 ); }
            set { SetInt( 94, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int showInfo
        {
            get { return GetInt( 95 ); }
            set { SetInt( 95, value , false ); }
        }

        /// <summary>
        /// Index 96 is signed here, while holyRate at 88 is unsigned.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int holyDefRate
        {
            get { return GetInt( 96 ); }
            set { SetInt( 96, value , false ); }
        }

        /// <summary>
        /// Indices 97 to 100 form the only unsigned run above 91.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint zhuoYueRate
        {
            get { return GetUInt( 97 ); }
            set { SetUInt( 97, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint defZhuoYueRate
        {
            get { return GetUInt( 98 ); }
            set { SetUInt( 98, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint zhuoYueDamage
        {
            get { return GetUInt( 99 ); }
            set { SetUInt( 99, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint defZhuoYueDamage
        {
            get { return GetUInt( 100 ); }
            set { SetUInt( 100, value , false ); }
        }

        /// <summary>
        /// Index 101 is a separate signed value and does not share storage with pkMode at 54.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int pkValue
        {
            get { return GetInt( 101 ); }
            set { SetInt( 101, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int zhanShenPoint
        {
            get { return GetInt( 102 ); }
            set { SetInt( 102, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int vipActive
        {
            get { return GetInt( 103 ); }
            set { SetInt( 103, value , false ); }
        }

        /// <summary>
        /// The property name is used as it stands.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int juexingHuaxingPhase
        {
            get { return GetInt( 104 ); }
            set { SetInt( 104, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int lilianLevel
        {
            get { return GetInt( 105 ); }
            set { SetInt( 105, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int holyDamage
        {
            get { return GetInt( 106 ); }
            set { SetInt( 106, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int holyDamageDef
        {
            get { return GetInt( 107 ); }
            set { SetInt( 107, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int haloModelId
        {
            get { return GetInt( 108 ); }
            set { SetInt( 108, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int runeModelId
        {
            get { return GetInt( 109 ); }
            set { SetInt( 109, value , false ); }
        }

        /// <summary>
        /// The name uses an underscore, unlike most neighbours, and callers must match it exactly.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int tired_value
        {
            get { return GetInt( 110 ); }
            set { SetInt( 110, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int prefix_level
        {
            get { return GetInt( 111 ); }
            set { SetInt( 111, value , false ); }
        }

        /// <summary>
        /// Indices 112 to 115 form a block of four signed values.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int zhongjiRate
        {
            get { return GetInt( 112 ); }
            set { SetInt( 112, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int zhongjiDefRate
        {
            get { return GetInt( 113 ); }
            set { SetInt( 113, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int zhongjiDamage
        {
            get { return GetInt( 114 ); }
            set { SetInt( 114, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int zhongjiDefDamage
        {
            get { return GetInt( 115 ); }
            set { SetInt( 115, value , false ); }
        }

        /// <summary>
        /// Indices 116 and 117 are adjacent signed values.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int hpRenewPower
        {
            get { return GetInt( 116 ); }
            set { SetInt( 116, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int hpRenewAdd
        {
            get { return GetInt( 117 ); }
            set { SetInt( 117, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int goldenLeaf
        {
            get { return GetInt( 118 ); }
            set { SetInt( 118, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int body_value
        {
            get { return GetInt( 119 ); }
            set { SetInt( 119, value , false ); }
        }

        /// <summary>
        /// The identifier is written in Chinese characters, which C# allows. Callers must spell it
        /// exactly, and because of NoToLua it is not reachable from Lua.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int 破击率
        {
            get { return GetInt( 120 ); }
            set { SetInt( 120, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int 破击抵抗
        {
            get { return GetInt( 121 ); }
            set { SetInt( 121, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int 破击伤害
        {
            get { return GetInt( 122 ); }
            set { SetInt( 122, value , false ); }
        }

        /// <summary>
        /// Index 123 is the highest index mapped in this class. A new property would start at 124.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int 破击减免
        {
            get { return GetInt( 123 ); }
            set { SetInt( 123, value , false ); }
        }
    }
}
