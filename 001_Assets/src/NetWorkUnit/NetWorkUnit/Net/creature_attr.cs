/*
 * Exposes the attributes shared by all creatures as typed properties over an indexed store
 * inherited from entity_attr. Each property maps to one fixed index between 7 and 50, reading with
 * GetInt, GetUInt or GetULong and writing back with the matching setter, always passing false as
 * the third argument. The two ulong properties each leave the following index unmapped. actor_attr
 * and monster_attr both extend the layout from 51 onward.
 */
using LuaInterface;
using AdvancedInspector;
using Newtonsoft.Json;
using Common.TypeData;

namespace NetWorkUnit
{
    /// <summary>
    /// Indices below 7 are not mapped by this class.
    /// </summary>
    public class creature_attr : entity_attr
    {
        public creature_attr()
        {

        }
        /// <summary>
        /// Index 7 is the lowest index this class maps.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int level
        {
            get { return GetInt( 7 ); }
            set { SetInt( 7, value , false ); }
        }

        /// <summary>
        /// Index 8 is 64-bit. Index 9 is not mapped, and mp continues at 10.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong hp
        {
            get { return GetULong( 8 ); }
            set { SetULong( 8, value , false ); }
        }

        /// <summary>
        /// mp is signed while maxMP is unsigned, so comparisons between them need a cast.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int mp
        {
            get { return GetInt( 10 ); }
            set { SetInt( 10, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint moveSpeed
        {
            get { return GetUInt( 11 ); }
            set { SetUInt( 11, value , false ); }
        }

        /// <summary>
        /// Index 12 is 64-bit, index 13 is skipped, and maxMP follows at 14.
        /// </summary>
        [NoToLua]
        [Inspect]
        public ulong maxHP
        {
            get { return GetULong( 12 ); }
            set { SetULong( 12, value , false ); }
        }

        /// <summary>
        /// maxMP is 32-bit while maxHP is 64-bit.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint maxMP
        {
            get { return GetUInt( 14 ); }
            set { SetUInt( 14, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int attack
        {
            get { return GetInt( 15 ); }
            set { SetInt( 15, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int defence
        {
            get { return GetInt( 16 ); }
            set { SetInt( 16, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int sub_def
        {
            get { return GetInt( 17 ); }
            set { SetInt( 17, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int critical
        {
            get { return GetInt( 18 ); }
            set { SetInt( 18, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int defcritical
        {
            get { return GetInt( 19 ); }
            set { SetInt( 19, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int critical_mod
        {
            get { return GetInt( 20 ); }
            set { SetInt( 20, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int defcritical_mod
        {
            get { return GetInt( 21 ); }
            set { SetInt( 21, value , false ); }
        }

        /// <summary>
        /// This index, 22, is separate from dodgerate at 45. The two names differ only in letter
        /// case, and C# treats them as different members.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int dodgeRate
        {
            get { return GetInt( 22 ); }
            set { SetInt( 22, value , false ); }
        }

        /// <summary>
        /// Index 23 is separate from hitrate at 46, a name that differs only in case.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int hitRate
        {
            get { return GetInt( 23 ); }
            set { SetInt( 23, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int hp_renew
        {
            get { return GetInt( 24 ); }
            set { SetInt( 24, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int mp_renew
        {
            get { return GetInt( 25 ); }
            set { SetInt( 25, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int attackSpeed
        {
            get { return GetInt( 26 ); }
            set { SetInt( 26, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int parry
        {
            get { return GetInt( 27 ); }
            set { SetInt( 27, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int parry_sub
        {
            get { return GetInt( 28 ); }
            set { SetInt( 28, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int speed_sub
        {
            get { return GetInt( 29 ); }
            set { SetInt( 29, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int speed_sub_def
        {
            get { return GetInt( 30 ); }
            set { SetInt( 30, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int immobilize
        {
            get { return GetInt( 31 ); }
            set { SetInt( 31, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int immobilize_def
        {
            get { return GetInt( 32 ); }
            set { SetInt( 32, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int penetrate
        {
            get { return GetInt( 33 ); }
            set { SetInt( 33, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int damage_add
        {
            get { return GetInt( 34 ); }
            set { SetInt( 34, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int damage_sub
        {
            get { return GetInt( 35 ); }
            set { SetInt( 35, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int damage_rebound
        {
            get { return GetInt( 36 ); }
            set { SetInt( 36, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int mabi
        {
            get { return GetInt( 37 ); }
            set { SetInt( 37, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int mabi_sub
        {
            get { return GetInt( 38 ); }
            set { SetInt( 38, value , false ); }
        }

        /// <summary>
        /// Index 39 is the last signed value before the unsigned run from 40 to 43.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int god_attack
        {
            get { return GetInt( 39 ); }
            set { SetInt( 39, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint god_attack_add
        {
            get { return GetUInt( 40 ); }
            set { SetUInt( 40, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint god_defend
        {
            get { return GetUInt( 41 ); }
            set { SetUInt( 41, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public uint damage_final_sub
        {
            get { return GetUInt( 42 ); }
            set { SetUInt( 42, value , false ); }
        }

        /// <summary>
        /// Index 43 is unsigned, but its counterpart defcriticalrate at 44 is signed.
        /// </summary>
        [NoToLua]
        [Inspect]
        public uint criticalrate
        {
            get { return GetUInt( 43 ); }
            set { SetUInt( 43, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int defcriticalrate
        {
            get { return GetInt( 44 ); }
            set { SetInt( 44, value , false ); }
        }

        /// <summary>
        /// Indices 45 and 46 repeat dodgeRate and hitRate except for letter case. Each name reads
        /// its own index.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int dodgerate
        {
            get { return GetInt( 45 ); }
            set { SetInt( 45, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int hitrate
        {
            get { return GetInt( 46 ); }
            set { SetInt( 46, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int state
        {
            get { return GetInt( 47 ); }
            set { SetInt( 47, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int model_info
        {
            get { return GetInt( 48 ); }
            set { SetInt( 48, value , false ); }
        }

        [NoToLua]
        [Inspect]
        public int standPoint
        {
            get { return GetInt( 49 ); }
            set { SetInt( 49, value , false ); }
        }

        /// <summary>
        /// Index 50 is the highest one here. Subclasses begin at 51, so a new shared attribute
        /// cannot take 51 without clashing with both subclasses.
        /// </summary>
        [NoToLua]
        [Inspect]
        public int fast_speed
        {
            get { return GetInt( 50 ); }
            set { SetInt( 50, value , false ); }
        }
    }
}
