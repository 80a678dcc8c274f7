/*
 * Holds process-wide variables keyed by integer ID, with one dictionary per value type and per
 * list type, and compares an entity's attributes against them. Each EvalAttr2 method picks where
 * the right-hand value comes from: a literal, a global variable, another key on the player, or a
 * global list. The eDataType decides which getter and which table are used. All ordered
 * comparisons go through Compare, which returns -1, 0 or 1, and lookups treat a missing ID as a
 * default value instead of failing.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using GameState;
using NetWorkUnit;
using eDataType = NetWorkUnit.NetWorkProtocolParser.eDataType;

namespace ActionSystem
{
    public static class ActionVariable
    {
        /// <summary>
        /// These tables are public and static, so any code can set or clear them, and values last
        /// until removed; no method here writes to them.
        /// </summary>
        public static Dictionary<int, int> s_GlobalVariable_int = new Dictionary<int, int>();
        public static Dictionary<int, uint> s_GlobalVariable_uint = new Dictionary<int, uint>();
        public static Dictionary<int, long> s_GlobalVariable_long = new Dictionary<int, long>();
        public static Dictionary<int, float> s_GlobalVariable_float = new Dictionary<int, float>();
        public static Dictionary<int, string> s_GlobalVariable_string = new Dictionary<int, string>();
        public static Dictionary<int, List<int>> s_GlobalVariable_List_int = new Dictionary<int, List<int>>();
        public static Dictionary<int, List<uint>> s_GlobalVariable_List_uint = new Dictionary<int, List<uint>>();
        public static Dictionary<int, List<long>> s_GlobalVariable_List_long = new Dictionary<int, List<long>>();
        public static Dictionary<int, List<ulong>> s_GlobalVariable_List_ulong = new Dictionary<int, List<ulong>>();
        public static Dictionary<int, List<float>> s_GlobalVariable_List_float = new Dictionary<int, List<float>>();
        public static Dictionary<int, List<string>> s_GlobalVariable_List_string = new Dictionary<int, List<string>>();

        /// <summary>
        /// Compares the attribute at key against a literal. For example, an Int attribute holding 7
        /// gives 1 against value 5 and 0 against 7.
        /// </summary>
        public static int EvalAttr2Number(eDataType dataType, entity_attr attr, int key, long value)
        {
            return Compare(dataType, attr, key, value);
        }

        // A global variable that was never set counts as 0 (or the empty string).
        public static int EvalAttr2Value(eDataType dataType, entity_attr attr, int key, int globalVarID)
        {
            // Each type is read from its matching dictionary. The small unsigned types share the
            // uint table, and both 64-bit types share the long table, so for a UInt64 target
            // Compare reinterprets the stored long bit for bit.
            switch (dataType)
            {
                case eDataType.Float:
                    return Compare(dataType, attr, key, Find(s_GlobalVariable_float, globalVarID));
                case eDataType.String:
                    return Compare(dataType, attr, key, Find(s_GlobalVariable_string, globalVarID) ?? string.Empty);
                case eDataType.UChar:
                case eDataType.UShort:
                case eDataType.UInt:
                    return Compare(dataType, attr, key, Find(s_GlobalVariable_uint, globalVarID));
                case eDataType.Int64:
                case eDataType.UInt64:
                    return Compare(dataType, attr, key, Find(s_GlobalVariable_long, globalVarID));
                default:
                    return Compare(dataType, attr, key, Find(s_GlobalVariable_int, globalVarID));
            }
        }

        // Without a player the attribute counts as less (-1).
        public static int EvalAttr2Player(eDataType dataType, entity_attr attr, int srcKey, int dstKey)
        {
            if (!PlayerAvatarControl.HasPlayer || PlayerAvatarControl.PlayerAvatar == null)
            {
                return -1;
            }
            entity_attr player = PlayerAvatarControl.PlayerAvatar.EntityAttr;
            // The player's value is read at dstKey with the getter for the type; every type other
            // than Float, String and UInt64 is read as a long.
            switch (dataType)
            {
                case eDataType.Float:
                    return Compare(dataType, attr, srcKey, player.GetFloat(dstKey));
                case eDataType.String:
                    return Compare(dataType, attr, srcKey, player.GetString(dstKey));
                case eDataType.UInt64:
                    return Compare(dataType, attr, srcKey, player.GetULong(dstKey));
                default:
                    return Compare(dataType, attr, srcKey, player.GetLong(dstKey));
            }
        }

        // Whether the attribute's value is in the global list; a list never set holds nothing.
        public static bool EvalAttr2List(eDataType dataType, entity_attr attr, int key, int globalVarID)
        {
            // Unlike EvalAttr2Value, Int64 and UInt64 each have their own list table here.
            // Membership uses List.Contains, so floats must match exactly.
            switch (dataType)
            {
                case eDataType.Float:
                    return Contains(s_GlobalVariable_List_float, globalVarID, attr.GetFloat(key));
                case eDataType.String:
                    return Contains(s_GlobalVariable_List_string, globalVarID, attr.GetString(key));
                case eDataType.UChar:
                case eDataType.UShort:
                case eDataType.UInt:
                    return Contains(s_GlobalVariable_List_uint, globalVarID, attr.GetUInt(key));
                case eDataType.Int64:
                    return Contains(s_GlobalVariable_List_long, globalVarID, attr.GetLong(key));
                case eDataType.UInt64:
                    return Contains(s_GlobalVariable_List_ulong, globalVarID, attr.GetULong(key));
                default:
                    return Contains(s_GlobalVariable_List_int, globalVarID, attr.GetInt(key));
            }
        }

        public static bool IsEnemy(Creature creature)
        {
            // Judged from the main player's side; the result is false when either the creature or
            // the player is missing.
            PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            return creature != null && player != null && player.IsEnemy(creature);
        }

        public static bool IsFriendly(Creature creature)
        {
            PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            return creature != null && player != null && player.IsFriendly(creature);
        }

        // Whether the creature is a monster whose monster type is in the global int list.
        public static bool IsMonsterType(Creature creature, int globalVarID)
        {
            Monster monster = creature as Monster;
            if (monster == null || monster.typeconfig == null)
            {
                return false;
            }
            return Contains(s_GlobalVariable_List_int, globalVarID, monster.typeconfig.type);
        }

        /// <summary>
        /// Returns the sign of the attribute against other: 1 when the attribute is larger, -1 when
        /// it is smaller, 0 when they are equal. A null attribute also gives -1. Strings compare
        /// ordinally by char code, so "B" sorts before "a".
        /// </summary>
        static int Compare(eDataType dataType, entity_attr attr, int key, object other)
        {
            if (attr == null)
            {
                return -1;
            }
            switch (dataType)
            {
                case eDataType.Float:
                    return Math.Sign(attr.GetFloat(key).CompareTo(Convert.ToSingle(other)));
                case eDataType.String:
                    return Math.Sign(string.CompareOrdinal(attr.GetString(key), Convert.ToString(other)));
                case eDataType.UInt64:
                    // A long is reinterpreted rather than converted, because Convert.ToUInt64
                    // throws on negative values; for example, -1 becomes 18446744073709551615.
                    ulong u = other is long ? unchecked((ulong)(long)other) : Convert.ToUInt64(other);
                    return Math.Sign(attr.GetULong(key).CompareTo(u));
                default:
                    // Likewise, a ulong above long.MaxValue wraps to a negative value instead of
                    // making Convert.ToInt64 throw.
                    long l = other is ulong ? unchecked((long)(ulong)other) : Convert.ToInt64(other);
                    return Math.Sign(attr.GetLong(key).CompareTo(l));
            }
        }

        /// <summary>
        /// On a missing ID, TryGetValue leaves default(T): 0 for numbers and null for strings.
        /// </summary>
        static T Find<T>(Dictionary<int, T> variables, int id)
        {
            T value;
            variables.TryGetValue(id, out value);
            return value;
        }

        static bool Contains<T>(Dictionary<int, List<T>> lists, int id, T value)
        {
            List<T> list;
            // False when the ID is missing or its list is null.
            return lists.TryGetValue(id, out list) && list != null && list.Contains(value);
        }
    }
}
