using System;

namespace Publisher.Controls
{
    /// <summary>
    /// Asks a job panel whether the record button may be enabled; the handler sets Enable to false
    /// to keep it disabled.
    /// </summary>
    public class RecordButtonStatusEventArgs : EventArgs
    {
        private bool m_enable;

        public RecordButtonStatusEventArgs(bool enable)
        {
            m_enable = enable;
        }

        public bool Enable
        {
            get
            {
                return m_enable;
            }
            set
            {
                m_enable = value;
            }
        }
    }
}
