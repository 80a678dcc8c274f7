/*
 * Keeps a local copy of an entity's attributes taken from network protocol lists, sending each
 * entry to a typed setter chosen through a per-attribute type lookup and then signalling that the
 * batch is done. Instances are pooled: recycling empties the stored data and the buff and effect
 * lists, removes every change listener and drops the type lookup, so a new lookup must be set
 * before the next update.
 */
using System.Collections.Generic;

using LuaInterface;
using static NetWorkUnit.NetWorkProtocolParser;
using Protocols;
using UnityEngine;

namespace NetWorkUnit
{
    /// <summary>
    /// 负责把网络协议中的entity属性同步过来，并维护一份本地的数据
    /// 目的是为了减少em消息中已经存在的autogen类中重复的内容
    /// </summary>
    public class EntityAttribute : NetAttributeBase,PoolSystem.IPoolAbleObject
    {
        /// <summary>
        /// float_precision and int_precision are reciprocals: 1000 × 0.001 = 1.
        /// </summary>
        [HideInInspector, NoToLua]
        public const float float_precision = 1000f;
        [HideInInspector, NoToLua]
        public const float int_precision = 0.001f;
        [HideInInspector, NoToLua]
        public const float CMETER_TO_METER = 0.01f;
        [NoToLua]
        public List<otherPlayerbufferStruct> buffs = new List<otherPlayerbufferStruct>();
        [NoToLua]
        public List<effectStruct> effs = new List<effectStruct>();
        //--------------------------------------------
        public EntityAttribute()
        {

        }

        //-------------------------------------------
        public void OnRecycle()
        {
            _data.Clear();
            buffs.Clear();
            effs.Clear();
            OnIntChangeEvent.RemoveAllListeners();
            OnUIntChangeEvent.RemoveAllListeners();
            OnLongChangeEvent.RemoveAllListeners();
            OnUlongChangeEvent.RemoveAllListeners();
            OnStringChangeEvent.RemoveAllListeners();
            OnFloatChangeEvent.RemoveAllListeners();
            // OnAttributeChanged reads this lookup without a null check, so it must be set again
            // before a recycled instance gets attribute updates.
            _typelookup = null;
        }
        /// <summary>
        /// Only the first count entries are read, and each 64-bit attribute uses two consecutive
        /// entries, so count must include both halves.
        /// </summary>
        internal void OnAttributeChanged(ProtocolList<attributeStruct> args, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                attributeStruct info = args[i];
                int key;
                if (!_typelookup.TryGetValue((int)info.attr_type, out key))
                {
                    Debug.LogErrorFormat("not attr_type {0} found i = {1}", info.attr_type, i);
                    continue;
                }
                switch ((eDataType)key)
                {
                    case eDataType.UInt:
                        SetUInt(info.attr_type, info.attr_value, true);
                        continue;
                    case eDataType.Int:
                    case eDataType.Float:
                        // Float attributes go through the same int setter as Int, with the raw
                        // value cast to int.
                        SetInt(info.attr_type, (int)info.attr_value, true);
                        continue;
                    case eDataType.Int64:
                        // The ++i reads the next entry as the second half, and the loop's own ++i
                        // then steps past it: with entries [A, B, C] and A as Int64, i=0 reads A
                        // and B, and the next pass handles C.
                        var ulongvalue = Utils.ToUlong(info.attr_value, args[++i].attr_value);
                        var longvalue = unchecked((long)ulongvalue);
                        SetLong(info.attr_type, longvalue, true);
                        continue;
                    case eDataType.UInt64:
                        var uvalue = Utils.ToUlong(info.attr_value, args[++i].attr_value);
                        SetULong(info.attr_type, uvalue, true);
                        continue;
                    default:
                        continue;
                }
            }
            // Runs once after the whole batch, even when count is zero.
            DoneAttrChange();
        }


    }
}
