/*
 * Writes values into a RawFile in the layout that RawFileReader reads back. Scalars pass straight
 * through, and Unity vectors and quaternions become consecutive floats in x, y, z, w order, with
 * no length or type tag.
 */
using UnityEngine;

namespace ConfigData
{
    public static class RawFileWritter
    {
        public static void Write(RawFile file, int value)
        {
            file.WriteInt(value);
        }

        public static void Write(RawFile file, float value)
        {
            file.WriteFloat(value);
        }

        public static void Write(RawFile file, bool value)
        {
            file.WriteBool(value);
        }

        public static void Write(RawFile file, string value)
        {
            file.WriteString(value);
        }

        public static void Write(RawFile file, Vector2 value)
        {
            file.WriteFloat(value.x);
            file.WriteFloat(value.y);
        }

        public static void Write(RawFile file, Vector3 value)
        {
            file.WriteFloat(value.x);
            file.WriteFloat(value.y);
            file.WriteFloat(value.z);
        }

        public static void Write(RawFile file, Vector4 value)
        {
            file.WriteFloat(value.x);
            file.WriteFloat(value.y);
            file.WriteFloat(value.z);
            file.WriteFloat(value.w);
        }

        /// <summary>
        /// This is the same four-float layout as Vector4, and ReadQuaternion expects exactly this
        /// x, y, z, w order.
        /// </summary>
        public static void Write(RawFile file, Quaternion value)
        {
            file.WriteFloat(value.x);
            file.WriteFloat(value.y);
            file.WriteFloat(value.z);
            file.WriteFloat(value.w);
        }
    }
}
