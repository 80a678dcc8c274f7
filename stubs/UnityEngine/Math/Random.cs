// Stand-in for Unity's UnityEngine.Random (engine not available here): called members only.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s_X;
        private static uint s_Y;
        private static uint s_Z;
        private static uint s_W;

        static Random()
        {
            InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());
        }

        public static void InitState(int seed)
        {
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = (s_W ^ (s_W >> 19)) ^ (t ^ (t >> 8));
            return s_W;
        }

        public static float value
        {
            get { return (NextUInt() & 0x007FFFFFu) * (1f / 8388607f); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return (1f - t) * minInclusive + t * maxInclusive;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                uint span = (uint)(maxExclusive - minInclusive);
                return (int)(minInclusive + NextUInt() % span);
            }
            if (minInclusive > maxExclusive)
            {
                uint span = (uint)(minInclusive - maxExclusive);
                return (int)(minInclusive - NextUInt() % span);
            }
            return minInclusive;
        }

        public static Quaternion rotation
        {
            get
            {
                float u1 = value;
                float u2 = value * Mathf.PI * 2f;
                float u3 = value * Mathf.PI * 2f;
                float a = (float)Math.Sqrt(1f - u1);
                float b = (float)Math.Sqrt(u1);
                return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
            }
        }
    }
}
