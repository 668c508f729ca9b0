using System;
using System.Collections.Generic;


namespace PoINT.Threading
{
    /// <summary>
    /// A first-in first-out queue that may be filled and emptied from several threads.
    /// </summary>
    public class SynchronizedQueue<T>
    {
        private Queue<T> m_queue = new Queue<T>();
        private object m_syncObject = new object();

        public int Count
        {
            get
            {
                lock (m_syncObject)
                {
                    return m_queue.Count;
                }
            }
        }

        public void Enqueue(T item)
        {
            lock (m_syncObject)
            {
                m_queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Returns the oldest item, or null (the default of T) when the queue is empty, so a
        /// caller that checked Count before another thread emptied the queue gets no exception.
        /// </summary>
        public T Dequeue()
        {
            lock (m_syncObject)
            {
                if (m_queue.Count == 0)
                {
                    return default(T);
                }
                return m_queue.Dequeue();
            }
        }
    }
}
