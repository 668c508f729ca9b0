using PoINT.Net.Enums;

namespace PoINT.Net
{
    /// <summary>
    /// Provides information about the current status.
    /// </summary>
    [System.Serializable]
    public sealed class StatusInfo
    {
        private string m_statusHeader;
        private string m_status;
        private int m_statusId;
        private ServerState m_serverState;
        /// <summary>
        /// Fixed length with null slots until filled. There is no setter, so the array is replaced
        /// only by Init.
        /// </summary>
        private ProgressInfo[] m_deviceInfos;
        private ProgressInfo[] m_printerInfos;

        /// <summary>
        /// Creates a new StatusInfo instance..
        /// </summary>
        public StatusInfo()
        {
            // Reserves 8 device slots and 1 printer slot. Code that fills these arrays must stay
            // within those sizes or it will hit an IndexOutOfRangeException.
            Init(8, 1);
        }

        /// <summary>
        /// Initialize the members.
        /// </summary>
        /// <param name="numberOfDevices"></param>
        /// <param name="numberOfPrinters"></param>
        private void Init(int numberOfDevices, int numberOfPrinters)
        {
            // Creates arrays whose elements start as null. Readers must null-check each
            // ProgressInfo entry.
            m_deviceInfos = new ProgressInfo[numberOfDevices];
            m_printerInfos = new ProgressInfo[numberOfPrinters];
            m_statusId = 0;
            m_serverState = ServerState.Unknown;
            // Strings start empty rather than null, so callers can format them without a null
            // check until a setter assigns null.
            m_statusHeader = string.Empty;
            m_status = string.Empty;
        }

        /// <summary>
        /// Gets the status header.
        /// </summary>
        public string StatusHeader
        {
            get
            {
                return m_statusHeader;
            }
            set
            {
                m_statusHeader = value;
            }
        }

        /// <summary>
        /// Gets the status description.
        /// </summary>
        public string Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        /// <summary>
        /// Gets the progresses of each device.
        /// </summary>
        public ProgressInfo[] DeviceInfos
        {
            // Returns the live array, not a copy, so callers fill slots in place.
            get
            {
                return m_deviceInfos;
            }
        }

        /// <summary>
        /// Gets the progresses of each printer.
        /// </summary>
        public ProgressInfo[] PrinterInfos
        {
            get
            {
                return m_printerInfos;
            }
        }

        /// <summary>
        /// Gets the current status id.
        /// </summary>
        public int Id
        {
            get
            {
                return m_statusId;
            }
            set
            {
                m_statusId = value;
            }
        }

        /// <summary>
        /// Gets the current server state.
        /// </summary>
        public ServerState ServerStatus
        {
            get
            {
                return m_serverState;
            }
            set
            {
                m_serverState = value;
            }
        }
    }
}
