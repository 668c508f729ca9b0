using System;
using ClusterInterfaces;

namespace PoINT.Utils
{
    /// <summary>
    /// Lets any object log through Reporting with itself as the sender.
    /// </summary>
    public static class ReportingExtensions
    {
        public static void LogMessage(this Object sender, LogType logType, LogLevel logLevel, String message, params Object[] args)
        {
            Reporting.LogMessage(sender, logType, logLevel, message, args);
        }
    }
}
