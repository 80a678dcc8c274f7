/*
 * A static free stack for each T. _Create pops a pooled object or makes a new one. Recycle pushes
 * an object unless it is null or already pooled, so a double recycle cannot hand the same object
 * out twice. Recycled objects keep their field values, and Initialize drops everything pooled.
 */
using System.Collections.Generic;

namespace Common
{
    public class PoolAbleObject<T> where T : PoolAbleObject<T>, new()
    {
        private static readonly Stack<T> sFree = new Stack<T>();

        public static void Initialize()
        {
            sFree.Clear();
        }

        protected static T _Create()
        {
            return sFree.Count > 0 ? sFree.Pop() : new T();
        }

        public static void Recycle(T obj)
        {
            if (obj == null || sFree.Contains(obj))
            {
                return;
            }
            sFree.Push(obj);
        }
    }
}
