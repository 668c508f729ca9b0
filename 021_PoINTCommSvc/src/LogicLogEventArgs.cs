/*
 * Carries one log entry in one of two forms: finished text, optionally built with string.Format,
 * or a LogicLogId with its arguments left unformatted. Type and level travel with both forms. In
 * the id form Message stays null, and in the text form LogId stays Unknown.
 */
namespace PoINT.CommSvc
{
    using System;

    public class LogicLogEventArgs : EventArgs
    {
        /// <summary>
        /// Private data members.
        /// </summary>
        private LogicLogType logType;
        private LogicLogLevel logLevel;
        private string message = null;
        private LogicLogId logId = LogicLogId.Unknown;
        /// <summary>
        /// Empty by default, so text-form entries expose an empty array rather than null.
        /// </summary>
        private object[] arguments = new object[0];

        /// <summary>
        /// Methods.
        /// </summary>
        public LogicLogEventArgs(LogicLogType type, string message, params object[] args)
        {
            // A null message is rejected with ArgumentNullException before any field is set.
            if (message == null)
            {
                throw new ArgumentNullException("args");
            }

            this.logType = type;
            this.logLevel = LogicLogLevel.Debug;

            // Formatting happens only when there is at least one argument. "Job {0} done" with 7
            // gives "Job 7 done", and "Job {1}" with a single argument makes string.Format throw
            // FormatException. With no arguments the braces stay literal, so "{0}" is stored as it
            // is.
            if ((args != null) && (args.Length > 0))
            {
                this.message = string.Format(message, args);
            }
            else
            {
                this.message = message;
            }
        }

        /// <summary>
        /// Same as the text form above, but with a caller-chosen level.
        /// </summary>
        public LogicLogEventArgs(LogicLogType type, LogicLogLevel level, string message, params object[] args)
        {
            if (message == null)
            {
                throw new ArgumentNullException("args");
            }
            
            this.logType = type;
            this.logLevel = level;

            if ((args != null) && (args.Length > 0))
            {
                this.message = string.Format(message, args);
            }
            else
            {
                this.message = message;
            }
        }

        /// <summary>
        /// Id form, with no formatting and no null check; Message stays null, and passing null as
        /// the argument list leaves Arguments null.
        /// </summary>
        public LogicLogEventArgs(LogicLogType type, LogicLogLevel level, LogicLogId messageId, params object[] args)
        {
            this.logType = type;
            this.logLevel = level;
            this.logId = messageId;
            this.arguments = args;
        }

        /// <summary>
        /// Properties
        /// </summary>
        public LogicLogType LogType
        {
            get { return logType; }
        }

        public LogicLogLevel LogLevel
        {
            get { return logLevel; }
        }

        public string Message
        {
            get { return this.message; }
        }

        public LogicLogId LogId
        {
            get { return this.logId; }
        }

        public object[] Arguments
        {
            get { return this.arguments; }
        }
    }
}
