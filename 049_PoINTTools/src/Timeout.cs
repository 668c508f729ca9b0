/*
 * Reports whether a given number of milliseconds has passed since construction or the last
 * Restart, measured with local wall-clock time.
 */
namespace PoINT.Tools
{
    using System;

    public class Timeout
    {
        private DateTime m_startTime;
        private Int32 m_intervall = 0;

        public Timeout(int intervall)
        {
            m_intervall = intervall;
            m_startTime = System.DateTime.Now;
        }

        public bool Elapsed
        {
            get
            {
                // Strictly greater: with interval 500, exactly 500 ms elapsed still reports false,
                // while a negative interval reports true at once.
                return (DateTime.Now - m_startTime).TotalMilliseconds > m_intervall;
            }
        }

        /// <summary>
        /// Starts the same interval again from now.
        /// </summary>
        public void Restart()
        {
            m_startTime = System.DateTime.Now;
        }
    }
}
