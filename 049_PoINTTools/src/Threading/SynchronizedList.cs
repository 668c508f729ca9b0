using System;
using System.Collections;
using System.Collections.Generic;


namespace PoINT.Threading
{
    /// <summary>
    /// A list whose members each take the lock of <see cref="SyncObject"/>. Callers that need
    /// several calls to act as one lock <see cref="SyncObject"/> themselves; the lock is
    /// reentrant, so the members may still be called inside it.
    /// Enumeration runs over a copy taken when it starts, so the list may be changed while it
    /// is being enumerated.
    /// </summary>
    public class SynchronizedList<T> : IEnumerable<T>
    {
        private List<T> m_list = new List<T>();
        private object m_syncObject = new object();

        /// <summary>
        /// The object every member locks.
        /// </summary>
        public object SyncObject
        {
            get
            {
                return m_syncObject;
            }
        }

        public int Count
        {
            get
            {
                lock (m_syncObject)
                {
                    return m_list.Count;
                }
            }
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock (m_syncObject)
                {
                    return m_list[index];
                }
            }
        }

        public void Add(T item)
        {
            lock (m_syncObject)
            {
                m_list.Add(item);
            }
        }

        /// <summary>
        /// An index below 0 or above Count throws ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (m_syncObject)
            {
                m_list.Insert(index, item);
            }
        }

        /// <summary>
        /// Removes the first occurrence; returns false when the item is not in the list.
        /// </summary>
        public bool Remove(T item)
        {
            lock (m_syncObject)
            {
                return m_list.Remove(item);
            }
        }

        public void Clear()
        {
            lock (m_syncObject)
            {
                m_list.Clear();
            }
        }

        /// <summary>
        /// A new array on each call; changing it does not change the list.
        /// </summary>
        public T[] ToArray()
        {
            lock (m_syncObject)
            {
                return m_list.ToArray();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
