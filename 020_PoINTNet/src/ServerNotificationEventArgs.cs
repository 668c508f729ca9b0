using System;

namespace PoINT.Net
{
    /// <summary>
    /// A class that contains notifications
    /// </summary>
    [Serializable()]
    public class ServerNotificationEventArgs : EventArgs
    {
        private ServerInfo m_senderId;
        private Enums.MessageType m_messageType;
        private object m_element;
        private int m_value;

        /// <summary>
        /// Initializes a new notification event argument.
        /// </summary>
        /// <param name="senderId">The server, which sends this notification.</param>
        /// <param name="id">The type of this notification.</param>
        /// <exception cref="System.ArgumentNullException">senderId is null.</exception>
        public ServerNotificationEventArgs(ServerInfo senderId, Enums.MessageType id)
        {
            // Every notification needs a sender, so all the other constructors pass through this
            // check first.
            if (senderId == null)
            {
                throw new ArgumentNullException("senderId");
            }

            m_senderId = senderId;
            m_messageType = id;
            // A value of -1 and a null element mean that the notification carries no value and no
            // element.
            m_value = -1;
            m_element = null;
        }

        /// <summary>
        /// Initializes a new notification event argument.
        /// </summary>
        /// <param name="senderId">The server, which sends this notification.</param>
        /// <param name="id">The type of this notification.</param>
        /// <param name="element">An optional arbitrary parameter.</param>
        /// <exception cref="System.ArgumentNullException">senderId, or element is null.</exception>
        public ServerNotificationEventArgs(ServerInfo senderId, Enums.MessageType id,
                                           object element)
            : this(senderId, id)
        {
            // When an element is passed it must not be null; a notification without an element is
            // built with the two-argument constructor.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            m_element = element;
        }

        /// <summary>
        /// Initializes a new notification event argument.
        /// </summary>
        /// <param name="senderId">The server, which sends this notification.</param>
        /// <param name="id">The type of this notification.</param>
        /// <param name="value">An optional integer value.</param>
        /// <exception cref="System.ArgumentNullException">senderId is null.</exception>
        public ServerNotificationEventArgs(ServerInfo senderId, Enums.MessageType id,
                                           int value)
            : this(senderId, id)
        {
            // The element stays null here, since this constructor only carries an integer value.
            m_value = value;
        }

        /// <summary>
        /// Initializes a new notification event argument.
        /// </summary>
        /// <param name="senderId">The server, which sends this notification.</param>
        /// <param name="id">The type of this notification.</param>
        /// <param name="element">An optional element.</param>
        /// <param name="value">An optional integer value.</param>
        /// <exception cref="System.ArgumentNullException">senderId, or element is null.</exception>
        public ServerNotificationEventArgs(ServerInfo senderId, Enums.MessageType id,
                                           object element, int value)
            : this(senderId, id)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Both the value and the element are set, so this is the only constructor that fills
            // both.
            m_value = value;
            m_element = element;
        }

        /// <summary>
        /// The object identifying the sender (server) that sends the notification.
        /// </summary>
        public ServerInfo SenderId
        {
            get { return m_senderId; }
        }

        /// <summary>
        /// The type of the notification.
        /// </summary>
        public Enums.MessageType MessageId
        {
            get { return m_messageType; }
        }

        /// <summary>
        /// An optional element of the notification.
        /// </summary>
        public object Element
        {
            // This is null for notifications built without an element, so callers must check it
            // before casting.
            get { return m_element; }
        }

        /// <summary>
        /// An optional integer value of the notification.
        /// </summary>
        public int Value
        {
            // This is -1 for notifications built without a value.
            get { return m_value; }
        }
    } // ServerNotificationEventArg
}
