/*
 * Presents an entity's attributes as typed properties, each reading and writing one integer key in
 * the EntityAttribute base storage through GetInt, GetUInt, GetLong or GetString. The keys form
 * negative groups (-1..-17, -100..-107, -200..-208, -300..-301, -400, -1000..-1002) and a
 * non-negative run 0..6. Apart from stored values, the class keeps a guid string built from type
 * and id on first read. It also has two movement helpers: UpdateMovePosition records start and
 * target coordinates with a timestamp, and IsMoving tests those coordinates.
 */
using AdvancedInspector;
using LuaInterface;
using UnityEngine;

namespace NetWorkUnit
{
    public class entity_attr : EntityAttribute
    {
        /// <summary>
        /// Backing field for guid; null until the first read of guid.
        /// </summary>
        private string _guid;
        [NoToLua]
        public float LastMoveStartTime = -1;
        public entity_attr()
        {

        }
        public string guid
        {
            get
            {
                // Built once and then reused, so later changes to type or id do not change it. For
                // example, type 2 and id 15 give "2_15_".
                if (_guid == null) _guid = string.Format("{0}_{1}_", type, id);
                return _guid;
            }
        }
        /// <summary>
        /// Each key in this class belongs to exactly one property, so a new property needs a key
        /// that is not used here. This one holds a 64-bit value at key -1.
        /// </summary>
        [NoToLua]
        [Inspect]
        public long handle
        {
            get
            {
                return GetLong(-1);
            }
            set
            {
                SetLong(-1, value);
            }
        }
        /// <summary>
        /// String value at key -2.
        /// </summary>
        [NoToLua]
        [Inspect]
        public string name
        {
            get
            {
                return GetString(-2);
            }
            set
            {
                SetString(-2, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int type
        {
            get
            {
                return GetInt(-3);
            }
            set
            {
                SetInt(-3, value);
            }
        }
        /// <summary>
        /// Unsigned value at key -4, read and written through the UInt accessors.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint npc_func
        {
            get
            {
                return GetUInt(-4);
            }
            set
            {
                SetUInt(-4, value);
            }
        }
        [NoToLua]
        [Inspect]
        public long owner
        {
            get
            {
                return GetLong(-5);
            }
            set
            {
                SetLong(-5, value);
            }
        }
        /// <summary>
        /// Target x at key -6. IsMoving treats a negative value, or tx and ty both 0, as no target.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int tx
        {
            get
            {
                return GetInt(-6);
            }
            set
            {
                SetInt(-6, value);
            }
        }
        /// <summary>
        /// Target y at key -7, paired with tx.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int ty
        {
            get
            {
                return GetInt(-7);
            }
            set
            {
                SetInt(-7, value);
            }
        }
        [NoToLua]
        [Inspect]
        public uint namecolor
        {
            get
            {
                return GetUInt(-8);
            }
            set
            {
                SetUInt(-8, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int movetype
        {
            get
            {
                return GetInt(-9);
            }
            set
            {
                SetInt(-9, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int use_skillid
        {
            get
            {
                return GetInt(-10);
            }
            set
            {
                SetInt(-10, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int use_skilllvl
        {
            get
            {
                return GetInt(-11);
            }
            set
            {
                SetInt(-11, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int use_skilltime
        {
            get
            {
                return GetInt(-12);
            }
            set
            {
                SetInt(-12, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int is_teleport
        {
            get
            {
                return GetInt(-13);
            }
            set
            {
                SetInt(-13, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int camp_title
        {
            get
            {
                return GetInt(-14);
            }
            set
            {
                SetInt(-14, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int gem_effect
        {
            get
            {
                return GetInt(-15);
            }
            set
            {
                SetInt(-15, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int serverid
        {
            get
            {
                return GetInt(-16);
            }
            set
            {
                SetInt(-16, value);
            }
        }
        [NoToLua]
        [Inspect]
        public string guild_name
        {
            get
            {
                return GetString(-17);
            }
            set
            {
                SetString(-17, value);
            }
        }
        /// <summary>
        /// The -100 group starts here and runs through -107.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int drop_monster_id
        {
            get
            {
                return GetInt(-100);
            }
            set
            {
                SetInt(-100, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_killer
        {
            get
            {
                return GetInt(-101);
            }
            set
            {
                SetInt(-101, value);
            }
        }
        [NoToLua]
        [Inspect]
        public uint drop_team_id
        {
            get
            {
                return GetUInt(-102);
            }
            set
            {
                SetUInt(-102, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_item_id
        {
            get
            {
                return GetInt(-103);
            }
            set
            {
                SetInt(-103, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_money_id
        {
            get
            {
                return GetInt(-104);
            }
            set
            {
                SetInt(-104, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_count
        {
            get
            {
                return GetInt(-105);
            }
            set
            {
                SetInt(-105, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_timeout
        {
            get
            {
                return GetInt(-106);
            }
            set
            {
                SetInt(-106, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int drop_guild_id
        {
            get
            {
                return GetInt(-107);
            }
            set
            {
                SetInt(-107, value);
            }
        }
        /// <summary>
        /// The -200 group starts here and runs through -208.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int human_monster_gender
        {
            get
            {
                return GetInt(-200);
            }
            set
            {
                SetInt(-200, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_vocation
        {
            get
            {
                return GetInt(-201);
            }
            set
            {
                SetInt(-201, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_camp
        {
            get
            {
                return GetInt(-202);
            }
            set
            {
                SetInt(-202, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_weapon
        {
            get
            {
                return GetInt(-203);
            }
            set
            {
                SetInt(-203, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_wing
        {
            get
            {
                return GetInt(-204);
            }
            set
            {
                SetInt(-204, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_actor_id
        {
            get
            {
                return GetInt(-205);
            }
            set
            {
                SetInt(-205, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_hair
        {
            get
            {
                return GetInt(-206);
            }
            set
            {
                SetInt(-206, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_guild_id
        {
            get
            {
                return GetInt(-207);
            }
            set
            {
                SetInt(-207, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int human_monster_social
        {
            get
            {
                return GetInt(-208);
            }
            set
            {
                SetInt(-208, value);
            }
        }
        /// <summary>
        /// String value at key -300; the -300 group also holds entity_ai_state at -301.
        /// </summary>
        [NoToLua]
        [Inspect]
        public string entity_name_postfix
        {
            get
            {
                return GetString(-300);
            }
            set
            {
                SetString(-300, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int entity_ai_state
        {
            get
            {
                return GetInt(-301);
            }
            set
            {
                SetInt(-301, value);
            }
        }
        /// <summary>
        /// Sole property in the -400 group.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int monster_type
        {
            get
            {
                return GetInt(-400);
            }
            set
            {
                SetInt(-400, value);
            }
        }
        /// <summary>
        /// The -1000 group holds three plain ints at keys -1000 to -1002.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int placeholder0
        {
            get
            {
                return GetInt(-1000);
            }
            set
            {
                SetInt(-1000, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int placeholder1
        {
            get
            {
                return GetInt(-1001);
            }
            set
            {
                SetInt(-1001, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int placeholder2
        {
            get
            {
                return GetInt(-1002);
            }
            set
            {
                SetInt(-1002, value);
            }
        }
        /// <summary>
        /// The non-negative run starts at key 0 and runs through dir at key 6. id is also read by
        /// guid, but only on its first build.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int id
        {
            get
            {
                return GetInt(0);
            }
            set
            {
                SetInt(0, value);
            }
        }
        /// <summary>
        /// Current x at key 1; IsMoving treats x and y both 0 as no position.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int x
        {
            get
            {
                return GetInt(1);
            }
            set
            {
                SetInt(1, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int y
        {
            get
            {
                return GetInt(2);
            }
            set
            {
                SetInt(2, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int z
        {
            get
            {
                return GetInt(3);
            }
            set
            {
                SetInt(3, value);
            }
        }
        [NoToLua]
        [Inspect]
        public int body
        {
            get
            {
                return GetInt(4);
            }
            set
            {
                SetInt(4, value);
            }
        }
        /// <summary>
        /// Unsigned value at key 5 in the non-negative run.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint icon
        {
            get
            {
                return GetUInt(5);
            }
            set
            {
                SetUInt(5, value);
            }
        }
        /// <summary>
        /// Last key in the non-negative run, key 6.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int dir
        {
            get
            {
                return GetInt(6);
            }
            set
            {
                SetInt(6, value);
            }
        }
        internal void UpdateMovePosition(int _sx, int _sy, int _tx, int _ty)
        {
            // The assignments go through the property setters, so each one writes its storage key
            // (1, 2, -6, -7).
            x = _sx;
            y = _sy;
            tx = _tx;
            ty = _ty;
            // Time.unscaledTime is unaffected by Time.timeScale, so the stamp still advances when
            // the game time is slowed or paused.
            LastMoveStartTime = Time.unscaledTime;
        }
        internal bool IsMoving()
        {
            // For example, tx -1 returns false, and tx 0 with ty 0 also returns false, while tx 0
            // with ty 5 passes this test.
            if (tx < 0 || ty < 0 || (tx == 0 && ty == 0))
                return false;

            // A current position of (0,0) counts as not moving even with a valid target.
            if (x == 0 && y == 0)
                return false;

            // For example, x 3, y 4, tx 10 and ty 2 reach this line and count as moving. The check
            // uses only coordinates, not LastMoveStartTime.
            return true;
        }
    }
}
