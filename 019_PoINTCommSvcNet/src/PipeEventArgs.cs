/*
 * Carries one pipe notification to event handlers as a message type, an arbitrary object and an
 * integer, all fixed at construction and read back through getter-only properties.
 */
namespace PoINT.CommSvc.Net
{
    using System;

    public class PipeEventArgs : EventArgs
    {
        private MessageType m_messageType;
        private object m_object;
        private int m_value;

        /// <summary>
        /// No argument is checked, so a null object is stored and returned as null.
        /// </summary>
        public PipeEventArgs(MessageType messageType, object @object, int value)
        {
            // dont use the property for the events
            m_messageType = messageType;
            m_object = @object;
            m_value = value;
        }

        public MessageType MessageType
        {
            get { return m_messageType; }
        }

        public object Object
        {
            get { return m_object; }
        }

        public int Value
        {
            get { return m_value; }
        }
    }
}
