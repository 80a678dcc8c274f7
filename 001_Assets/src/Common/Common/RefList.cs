/*
 * A list of IRef items whose reference counts follow membership. An item is retained when it
 * enters a slot and released when it leaves, by removal, replacement or Clear. Null entries are
 * allowed and are never retained or released.
 */
using System.Collections.Generic;

namespace Common
{
    public class RefList<T> where T : class, IRef
    {
        private readonly List<T> m_Items = new List<T>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public T this[int index]
        {
            get { return m_Items[index]; }
            set
            {
                T old = m_Items[index];
                // Assigning the same reference again skips a Retain and Release pair that would
                // cancel out.
                if (old == value)
                {
                    return;
                }
                if (value != null)
                {
                    // The new item is retained and stored before the old one is released, so any
                    // code run by that Release already sees the slot holding its new value.
                    value.Retain();
                }
                m_Items[index] = value;
                if (old != null)
                {
                    old.Release();
                }
            }
        }

        public void Add(T item)
        {
            if (item != null)
            {
                item.Retain();
            }
            m_Items.Add(item);
        }

        public void RemoveAt(int index)
        {
            T old = m_Items[index];
            m_Items.RemoveAt(index);
            if (old != null)
            {
                old.Release();
            }
        }

        public void Clear()
        {
            // The list is copied and cleared before any Release, so code run by a Release that
            // touches this list sees it already empty and cannot disturb the loop.
            T[] old = m_Items.ToArray();
            m_Items.Clear();
            for (int i = 0; i < old.Length; ++i)
            {
                if (old[i] != null)
                {
                    old[i].Release();
                }
            }
        }
    }
}
