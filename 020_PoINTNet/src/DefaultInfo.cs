using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace PoINT.Net
{
    /// <summary>
    /// Provides default information about a device.
    /// </summary>
    [System.Serializable]
    public sealed class DefaultInfo
    {
        /// <summary>
        /// Zero, meaning no flags set, until assigned.
        /// </summary>
        private JobFlags m_jobFlags;
        private bool m_bPrintBefore;
        private uint m_speedCD;
        private uint m_speedDVD;
        private uint m_speedBD;
        private uint m_speedHDDVD;

        /// <summary>
        /// Gets the job flags.
        /// </summary>
        public JobFlags Flags
        {
            get
            {
                return m_jobFlags;
            }
            set
            {
                m_jobFlags = value;
            }
        }

        /// <summary>
        /// Gets if the default setting is the PrintBefore option.
        /// </summary>
        public bool PrintBefore
        {
            get
            {
                return m_bPrintBefore;
            }
            set
            {
                m_bPrintBefore = value;
            }
        }

        /// <summary>
        /// Gets the default CD speed in percent (0..100).
        /// </summary>
        public uint CDSpeed
        {
            get
            {
                return m_speedCD;
            }
            set
            {
                m_speedCD = value;
            }
        }

        /// <summary>
        /// Gets the default DVD speed in percent (0..100).
        /// </summary>
        public uint DVDSpeed
        {
            get
            {
                return m_speedDVD;
            }
            set
            {
                m_speedDVD = value;
            }
        }

        /// <summary>
        /// Gets the default BD speed in percent (0..100).
        /// </summary>
        public uint BDSpeed
        {
            get
            {
                return m_speedBD;
            }
            set
            {
                m_speedBD = value;
            }
        }

        /// <summary>
        /// Gets the default HD DVD speed in percent (0..100).
        /// </summary>
        public uint HDDVDSpeed
        {
            get
            {
                return m_speedHDDVD;
            }
            set
            {
                m_speedHDDVD = value;
            }
        }
    }
}
