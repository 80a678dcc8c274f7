/*
 * Decodes the RawFile's sequential primitives into values. Scalars pass straight through, and
 * Unity vectors and quaternions are read as consecutive floats in x, y, z, w order. Lists go
 * through ListRead, which reads a leading int count and then that many items. The nested list
 * readers pass a list reader as the item reader, so each inner list carries its own count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ConfigData
{
    public static partial class RawFileReader
    {
        public static int intRead(RawFile file)
        {
            return file.ReadInt();
        }

        public static float floatRead(RawFile file)
        {
            return file.ReadFloat();
        }

        public static bool boolRead(RawFile file)
        {
            return file.ReadBool();
        }

        public static string stringRead(RawFile file)
        {
            return file.ReadString();
        }

        public static Vector2 ReadVector2(RawFile file)
        {
            float x = file.ReadFloat();
            float y = file.ReadFloat();
            return new Vector2(x, y);
        }

        public static Vector3 ReadVector3(RawFile file)
        {
            float x = file.ReadFloat();
            float y = file.ReadFloat();
            float z = file.ReadFloat();
            return new Vector3(x, y, z);
        }

        public static Vector4 ReadVector4(RawFile file)
        {
            float x = file.ReadFloat();
            float y = file.ReadFloat();
            float z = file.ReadFloat();
            float w = file.ReadFloat();
            return new Vector4(x, y, z, w);
        }

        public static Quaternion ReadQuaternion(RawFile file)
        {
            float x = file.ReadFloat();
            float y = file.ReadFloat();
            float z = file.ReadFloat();
            float w = file.ReadFloat();
            return new Quaternion(x, y, z, w);
        }

        delegate T ItemReader<T>(RawFile file);

        /// <summary>
        /// Returns null when the count is zero, so callers must test for null rather than for Count
        /// 0. A negative count makes the List constructor throw ArgumentOutOfRangeException, and
        /// any other count presets the capacity.
        /// </summary>
        static List<T> ListRead<T>(RawFile file, ItemReader<T> read)
        {
            int count = file.ReadInt();
            if (count == 0)
            {
                return null;
            }
            List<T> list = new List<T>(count);
            for (int i = 0; i < count; ++i)
            {
                list.Add(read(file));
            }
            return list;
        }

        public static List<int> List_intRead(RawFile file)
        {
            return ListRead(file, intRead);
        }

        public static List<float> List_floatRead(RawFile file)
        {
            return ListRead(file, floatRead);
        }

        public static List<string> List_stringRead(RawFile file)
        {
            return ListRead(file, stringRead);
        }

        public static List<List<int>> List_List_intRead(RawFile file)
        {
            return ListRead(file, List_intRead);
        }

        public static List<List<float>> List_List_floatRead(RawFile file)
        {
            return ListRead(file, List_floatRead);
        }

        /// <summary>
        /// Example: the ints 2, 1, 1, 5, 0 read as [[[5]], null]. The outer count is 2, then comes
        /// one inner list that holds one list of the single int 5, then a zero count gives null.
        /// </summary>
        public static List<List<List<int>>> List_List_List_intRead(RawFile file)
        {
            return ListRead(file, List_List_intRead);
        }
    }
}
