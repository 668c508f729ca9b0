using PoINT.Net.Enums;

namespace PoINT.Net
{
    /// <summary>
    /// Provides information about the progress of a device.
    /// </summary>
    [System.Serializable]
    public sealed class ProgressInfo
    {
        private string m_device;
        private string m_job;
        private string m_message;
        /// <summary>
        /// Not clamped, so readers should not assume 0..100.
        /// </summary>
        private int m_percentage;
        private ProgressType m_type;

        /// <summary>
        /// Gets the device name.
        /// </summary>
        public string Device
        {
            get
            {
                return m_device;
            }
            set
            {
                m_device = value;
            }
        }

        /// <summary>
        /// Gets the job name.
        /// </summary>
        public string Job
        {
            get
            {
                return m_job;
            }
            set
            {
                m_job = value;
            }
        }

        /// <summary>
        /// Gets the current operation.
        /// </summary>
        public string Message
        {
            get
            {
                return m_message;
            }
            set
            {
                m_message = value;
            }
        }

        /// <summary>
        /// Gets the progress percentage.
        /// </summary>
        public int Percentage
        {
            get
            {
                return m_percentage;
            }
            set
            {
                m_percentage = value;
            }
        }

        /// <summary>
        /// Gets the progress type.
        /// </summary>
        public ProgressType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
    }
}
