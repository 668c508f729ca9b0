using System;

namespace Publisher.Controls
{
    /// <summary>
    /// Lets a handler stop the change it is told about, e.g. a device change of the recording
    /// options panel.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        private bool m_cancel;

        public bool Cancel
        {
            get
            {
                return m_cancel;
            }
            set
            {
                m_cancel = value;
            }
        }
    }
}
