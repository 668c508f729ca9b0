/*
 * Holds one pipe log entry for event handlers, built by one of three constructors: a message id
 * with raw arguments, a titled text buffer tied to a job number, or a format string expanded with
 * its arguments. Fields are set only in constructors, and any field a constructor skips keeps its
 * default, null for strings and arrays.
 */
namespace PoINT.CommSvc.Net
{
    using System;

    public class PipeLogEventArgs : EventArgs
    {
        private PipeLogType logType;
        private PipeLogLevel logLevel;
        private PipeLogMessageId messageId;
        private string message;
        private string title;
        private int jobNumber;
        private object[] arguments;

        public PipeLogEventArgs(PipeLogType type, PipeLogLevel level, PipeLogMessageId messageId, params object[] args)
        {
            // -1 marks that no job number applies; Message and Title stay null here, so readers of
            // this form depend on MessageId and Arguments.
            this.jobNumber = -1;

            // dont use the property for the events
            this.logType = type;
            this.logLevel = level;
            this.messageId = messageId;
            this.arguments = args;
        }

        public PipeLogEventArgs(PipeLogType type, PipeLogLevel level, string titel, string buffer, int jobNumber)
        {
            // Null title and buffer become empty strings, so Title and Message are never null for
            // this form, while MessageId keeps its default and Arguments stays null.
            if (titel == null)
            {
                titel = string.Empty;
            }

            if (buffer == null)
            {
                buffer = string.Empty;
            }

            // dont use the property for the events
            this.logType = type;
            this.logLevel = level;
            this.jobNumber = jobNumber;
            this.message = buffer;
            this.title = titel;
        }


        public PipeLogEventArgs(PipeLogType type, PipeLogLevel level, string message, params object[] args)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            this.jobNumber = -1;

            // dont use the property for the events
            this.logType = type;
            this.logLevel = level;
            // Formats only when arguments exist: "Job {0} done" with args {7} gives "Job 7 done",
            // while text without args is kept verbatim, so stray braces cannot make string.Format
            // throw.
            if ((args != null) && (args.Length != 0))
            {
                this.message = string.Format(message, args);
            }
            else
            {
                this.message = message;
            }
            this.arguments = args;
        }

        public PipeLogType LogType
        {
            get { return logType; }

        }

        public PipeLogLevel LogLevel
        {
            get { return logLevel; }

        }

        public string Message
        {
            get { return message; }

        }

        public string Title
        {
            get { return title; }

        }

        public PipeLogMessageId MessageId
        {
            get { return messageId; }
        }
        
        public object[] Arguments
        {
            get { return arguments; }
        }

        public int JobNumber
        {
            get { return jobNumber; }
        }
    }
}
