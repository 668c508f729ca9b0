using PoINT.Net.Enums;

namespace PoINT.Net
{
    /// <summary>
    /// Specifies the log message information.
    /// </summary>
    [System.Serializable]
    public sealed class LogMessage
    {
        /// <summary>
        /// A raw number rather than an enum, so its meaning is set by whoever produces the message.
        /// </summary>
        private uint m_type;
        private string m_buffer;
        private string m_title;
        private int m_jobNumber;

        /// <summary>
        /// Stores -1 as the job number to mean the entry belongs to no job.
        /// </summary>
        public LogMessage(uint type, string title, string buffer)
        {
            m_type = type;
            m_title = title;
            m_buffer = buffer;
            // -1 is the marker for no job; real job numbers must not use it.
            m_jobNumber = -1;
        }

        /// <summary>
        /// Unlike the three-argument form, takes the job number as given, so passing -1 here also
        /// reads as no job.
        /// </summary>
        public LogMessage(uint type, string title, string buffer, int jobNumber)
        {
            m_type = type;
            m_title = title;
            m_buffer = buffer;
            m_jobNumber = jobNumber;
        }

        /// <summary>
        /// Gets the log type.
        /// </summary>
        public uint Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Gets the log title.
        /// </summary>
        public string Title
        {
            get
            {
                return m_title;
            }
        }

        /// <summary>
        /// Gets the log message.
        /// </summary>
        public string Buffer
        {
            get
            {
                return m_buffer;
            }
        }

        /// <summary>
        /// Gets the job number.
        /// </summary>
        public int JobNumber
        {
            get
            {
                return m_jobNumber;
            }
        }
    }
}
