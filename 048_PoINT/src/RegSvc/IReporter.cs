using System.ServiceProcess;
using System.Timers;
using System.Net.NetworkInformation;

namespace PoINT.RegSvc
{
    /// <summary>
    /// Declaration order gives Info 0, Warning 1, Error 2, so a numeric comparison ranks severity.
    /// </summary>
    internal enum MessageType
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Implementations receive a format string, so literal braces in message must be doubled when
    /// args are supplied.
    /// </summary>
    internal interface IReporter
    {
        /// <summary>
        /// Writes a message.
        /// </summary>
        /// <param name="messageType">
        /// Severity of the message.
        /// </param>
        /// <param name="message">
        /// Message format string.
        /// </param>
        /// <param name="args">
        /// Arguments for the message format string.
        /// </param>
        void WriteLine(MessageType messageType, string message, params object[] args);
    }
}
