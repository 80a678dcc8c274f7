// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe (engine not available here): called members only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Keyframe, this one holds no tangent weights or weighted mode, so Evaluate
    /// below treats every segment as unweighted Hermite between one key's out tangent and the next
    /// key's in tangent.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
            set { m_InTangent = value; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
            set { m_OutTangent = value; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null)
                {
                    m_Keys.AddRange(value.OrderBy(k => k.time));
                }
            }
        }

        public int length
        {
            get { return m_Keys.Count; }
        }

        public Keyframe this[int index]
        {
            get { return m_Keys[index]; }
        }

        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index != -1)
            {
                SmoothTangents(index);
            }
            return index;
        }

        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time)
            {
                index++;
            }
            if (index < m_Keys.Count && m_Keys[index].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(index, key);
            return index;
        }

        /// <summary>
        /// Outside the keys' span this stub always returns the first or last key's value. Unity
        /// does the same under its default clamping wrap modes, but this stub has no preWrapMode or
        /// postWrapMode to loop or ping-pong the curve.
        /// </summary>
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            Keyframe first = m_Keys[0];
            if (count == 1 || time <= first.time)
            {
                return first.value;
            }
            Keyframe last = m_Keys[count - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float a = 2f * t3 - 3f * t2 + 1f;
            float b = t3 - 2f * t2 + t;
            float c = t3 - t2;
            float d = -2f * t3 + 3f * t2;
            return a * k0.value + b * m0 + c * m1 + d * k1.value;
        }

        private void SmoothTangents(int index)
        {
            int count = m_Keys.Count;
            if (count < 2)
            {
                return;
            }
            Keyframe key = m_Keys[index];
            float slope;
            if (index == 0)
            {
                Keyframe next = m_Keys[1];
                slope = (next.value - key.value) / (next.time - key.time);
            }
            else if (index == count - 1)
            {
                Keyframe prev = m_Keys[index - 1];
                slope = (key.value - prev.value) / (key.time - prev.time);
            }
            else
            {
                Keyframe prev = m_Keys[index - 1];
                Keyframe next = m_Keys[index + 1];
                float m1 = (key.value - prev.value) / (key.time - prev.time);
                float m2 = (next.value - key.value) / (next.time - key.time);
                slope = 0.5f * m1 + 0.5f * m2;
            }
            key.inTangent = slope;
            key.outTangent = slope;
            m_Keys[index] = key;
        }
    }
}
