/*
 * Stores attribute values of several numeric types and strings in one dictionary keyed by an int
 * index, and raises typed change events on request. Each Get method looks the index up and
 * converts the boxed value with Convert, returning 0 when the index is absent, so an unset
 * attribute reads as zero. Each Set method reads the old value, then overwrites or adds the entry.
 * Only when postEvent is true does it invoke the event for its type with the index, the new value
 * and the old value. Because every type shares the dictionary, an index written as one type can be
 * read as another within Convert's range rules.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace NetWorkUnit
{
    public class NetAttributeBase
    {
        #region 事件部分
        /// <summary>
        /// Each closed event type is invoked by the matching Set method. SetByte has none of its
        /// own and reports through OnIntChangeEvent, with the byte widened to int.
        /// </summary>
        public class OnIntChangeEVT : UnityEvent<int, int, int> { } //int 1 key值 int2 nwe int3 old
        public class OnUIntChangeEVT : UnityEvent<int, uint, uint> { } //int 1 key值 int2 nwe int3 old
        public class OnLongChangeEVT : UnityEvent<int, long, long> { } //int 1 key值 int2 nwe int3 old
        public class OnUlongChangeEVT : UnityEvent<int, ulong, ulong> { } //int 1 key值 int2 nwe int3 old
        public class OnStringChangeEVT : UnityEvent<int, string, string> { } //int 1 key值 int2 new string3 old
        public class OnFloatChangeEVT : UnityEvent<int,float, float> { } //int 1 key值 int2 new float3 old
        /// <summary>
        /// 只能处理一个值的更改事件
        /// </summary>
        public delegate void OnDoneChange();
        #endregion
        internal Dictionary<int, int> _typelookup;
        /// <summary>
        /// Holds the boxed value for every index, whatever its type. The setters store the value as
        /// its own CLR type (SetInt boxes an int, SetLong a long), which matters for GetAttValue;
        /// the Convert-based getters accept any convertible type. The capacity of 64 only presizes
        /// the table and does not limit the number of indexes.
        /// </summary>
        internal Dictionary<int, object> _data = new Dictionary<int, object>(64);

        /// <summary>
        /// The event fields are public, and this attribute keeps each of them out of the Unity
        /// Inspector.
        /// </summary>
        [UnityEngine.HideInInspector]
        public OnIntChangeEVT OnIntChangeEvent = new OnIntChangeEVT();

        [UnityEngine.HideInInspector]
        public OnUIntChangeEVT OnUIntChangeEvent = new OnUIntChangeEVT();

        [UnityEngine.HideInInspector]
        public OnLongChangeEVT OnLongChangeEvent = new OnLongChangeEVT();

        [UnityEngine.HideInInspector]
        public OnUlongChangeEVT OnUlongChangeEvent = new OnUlongChangeEVT();

        [UnityEngine.HideInInspector]
        public OnStringChangeEVT OnStringChangeEvent = new OnStringChangeEVT();

        [UnityEngine.HideInInspector]
        public OnFloatChangeEVT OnFloatChangeEvent = new OnFloatChangeEVT();

        #region 更改值

        #region Int
        /// <summary>
        /// 获取其index下的int值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetInt(int index)
        {
            object val;
            // Conversion goes through Convert rather than a cast, so a value stored at this index
            // by SetLong or SetByte also reads here. A stored long of 3000000000 does not fit an
            // int and makes Convert.ToInt32 throw OverflowException.
            if (_data.TryGetValue(index, out val))
                return Convert.ToInt32(val);
            else
                return 0;
        }
        /// <summary>
        /// 获取其index下的uint值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint GetUInt(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToUInt32(val);
            else
                return 0;
        }
        /// <summary>
        /// 获取其index下的long值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public long GetLong(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToInt64(val);
            else
                return 0;
        }
        /// <summary>
        /// 获取其index下的ulong值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ulong GetULong(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToUInt64(val);
            else
                return 0;
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte GetByte(int index)
        {
            // Range checks apply to the narrow type too. After SetInt(5, 300), GetByte(5) throws
            // OverflowException, while after SetInt(5, 200) it returns 200.
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToByte(val);
            else
                return 0;
        }
        /// <summary>
        /// 设置一个值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetInt(int index, int value, bool postEvent = false)
        {
            object val;
            // The old value is converted before the entry is overwritten. If it cannot convert to
            // this type, the exception leaves the stored value unchanged.
            if (_data.TryGetValue(index, out val))
            {
                var tempVal = Convert.ToInt32(val);
                _data[index] = value;
                // The event fires only for a real change. SetInt(3, 7, true) on a stored 7
                // rewrites the same value and raises nothing, while on a stored 4 it invokes
                // OnIntChangeEvent(3, 7, 4).
                if (postEvent && value != tempVal)
                {
                    OnIntChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                // A first write has no previous value, so listeners receive the new value in both
                // the new and old positions. With postEvent false, nothing is raised on either
                // path.
                if (postEvent)
                {
                    OnIntChangeEvent.Invoke(index, value, value);
                }
            }
        }
        public void SetUInt(int index, uint value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                // The old value must fit a uint. After SetInt(4, -1), calling SetUInt(4, 1) throws
                // OverflowException here and the entry keeps -1.
                var tempVal = Convert.ToUInt32(val);
                _data[index] = value;
                if (postEvent && value != tempVal)
                {
                    OnUIntChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnUIntChangeEvent.Invoke(index, value, value);
                }
            }
        }
        public void SetLong(int index, long value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                long tempVal = Convert.ToInt64(val);
                _data[index] = value;
                if (postEvent && value != tempVal)
                {
                    OnLongChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnLongChangeEvent.Invoke(index, value, value);
                }
            }
        }
        public void SetULong(int index, ulong value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                ulong tempVal = Convert.ToUInt64(val);
                _data[index] = value;
                if (postEvent && value != tempVal)
                {
                    OnUlongChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnUlongChangeEvent.Invoke(index, value, value);
                }
            }
        }
        public void SetByte(int index, byte value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                var tempVal = Convert.ToByte(val);
                _data[index] = value;
                if (postEvent && value != tempVal)
                {
                    OnIntChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnIntChangeEvent.Invoke(index, value, value);
                }
            }
        }
        #endregion

        #region String
        public string GetString(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return val as string;
            else
                return string.Empty;
        }
        /// <summary>
        /// 设置一个值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetString(int index, string  value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                string tempVal = val as string;
                _data[index] = value;
                // String != compares content, so an equal string in a different instance raises no
                // event. A stored non-string value reads as null in tempVal, so any non-null new
                // string counts as a change.
                if (postEvent && value != tempVal)
                {
                    OnStringChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnStringChangeEvent.Invoke(index, value, value);
                }
            }
        }
        #endregion

        #region Float
        public float GetFloat(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToSingle(val);
            else
                return 0;
        }
        /// <summary>
        /// 设置一个值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetFloat(int index, float value, bool postEvent = false)
        {
            object val;
            if (_data.TryGetValue(index, out val))
            {
                float tempVal = Convert.ToSingle(val);
                _data[index] = value;
                // The comparison is exact float equality. NaN never equals itself, so writing NaN
                // with postEvent raises the event every time, even when NaN is already stored.
                if (postEvent && value != tempVal)
                {
                    OnFloatChangeEvent.Invoke(index, value, tempVal);
                }
            }
            else
            {
                _data.Add(index, value);
                if (postEvent)
                {
                    OnFloatChangeEvent.Invoke(index, value, value);
                }
            }
        }
        #endregion

        #region 通用
        /// <summary>
        /// 泛型模板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="index"></param>
        /// <returns></returns>
        public T GetAttValue<T>(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return (T)val;
            else
                return default(T);
        }

        /// <summary>
        /// 属性一轮刷新完毕触发
        /// </summary>
        public void DoneAttrChange()
        {

        }


        #endregion


        #region 调试查询/字典益处
        /// <summary>
        /// The Guard readers use the same lookup and Convert conversion as the plain getters, and
        /// they return 0 for a missing index.
        /// </summary>
        public int GetIntGuard(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToInt32(val);
            else
                return 0;
        }

        public uint GetUIntGuard(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToUInt32(val);
            else
                return 0;
        }

        public long GetLongGuard(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToInt64(val);
            else
                return 0;
        }
        public ulong GetULongGuard(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return Convert.ToUInt64(val);
            else
                return 0;
        }

        public string GetStringGuard(int index)
        {
            object val;
            if (_data.TryGetValue(index, out val))
                return val as string;
            else
                return null;
        }
        #endregion


        #endregion
    }
}
