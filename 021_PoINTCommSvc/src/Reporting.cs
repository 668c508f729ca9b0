using PoINT.Net;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Process-wide logging relay: one lazily created instance holds the application's log handler
    /// and the last message sent through the string PrintMessage overload.
    /// </summary>
    internal class Reporting
    {
        private LogicLogEventHandler _logHandler;
        private string _lastMessage;

        private static object _padLock = new object();

        private static Reporting _reporting;

        private Reporting()
        {
        }

        /// <summary>
        /// Double-checked lock: the outer null test skips the lock once the instance exists, the
        /// inner test keeps two racing threads from each creating one.
        /// </summary>
        private static Reporting GetInstance()
        {
            if (_reporting == null)
            {
                lock (_padLock)
                {
                    if (_reporting == null)
                    {
                        _reporting = new Reporting();
                    }
                }
            }
            return _reporting;
        }

        /// <summary>
        /// Passing null turns all Print methods into no-ops, since each one checks the handler
        /// before formatting.
        /// </summary>
        public static void SetLogHandler(LogicLogEventHandler eventHandler)
        {
            Reporting.GetInstance()._logHandler = eventHandler;
        }

        //----------------------------------------------------------------------
        // PrintDebugMessage
        //
        // Notes          : Create log object and notify all event handler withevent args.
        // Arguments      : LogicLogType type - log type
        //					string msg - log text
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintDebugMessage(object sender, LogicLogType LogicLogType, string message, params object[] args)
        {
            // The handler is read once into a local so that a concurrent SetLogHandler(null)
            // between the check and the call cannot cause a null invocation.
            LogicLogEventHandler logHandler = GetInstance()._logHandler;
            if (logHandler != null)
            {
                // string.Format throws FormatException when the message references an index beyond
                // args, e.g. "{2}" with two arguments.
                string text = string.Format(message, args);
                // The text is already formatted, so an empty argument array is passed on to stop
                // the event args from formatting it again.
                logHandler(sender, new LogicLogEventArgs(LogicLogType, text, new object[0]));
            }
        }


        //----------------------------------------------------------------------
        // PrintTraceMessage
        //
        // Notes          : Create log object and notify all event handler withevent args.
        // Arguments      : LogicLogType type - log type
        //					string msg - log text
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintTraceMessage(object sender, LogicLogType LogicLogType, string message, params object[] args)
        {
            LogicLogEventHandler logHandler = GetInstance()._logHandler;
            if (logHandler != null)
            {
                string text = string.Format(message, args);
                // Unlike PrintDebugMessage, this passes LogicLogLevel.Trace explicitly.
                logHandler(sender, new LogicLogEventArgs(LogicLogType, LogicLogLevel.Trace, text, new object[0]));
            }
        }

        //----------------------------------------------------------------------
        // PrintMessage
        //
        // Notes          : Create log object and notify all event handler withevent args.
        // Arguments      : LogicLogType type - log type
        //					LogicLogLevel level - log level
        //					LogicLogId messageId   - message resource id for format string
        //					params object [] - variable parameter list of args
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintMessage(object sender, LogicLogType logicLogType, LogicLogLevel logicLogLevel, LogicLogId messageId, params object[] args)
        {
            LogicLogEventHandler logHandler = Reporting.GetInstance()._logHandler;
            if (logHandler != null)
            {
                // Formatting is left to the event args, which resolve messageId and apply args;
                // this overload does no duplicate suppression.
                logHandler(sender, new LogicLogEventArgs(logicLogType, logicLogLevel, messageId, args));
            }
        }

        //----------------------------------------------------------------------
        // PrintMessage
        //
        // Notes          : Create log object and notify all event handler withevent args.
        // Arguments      : LogicLogType type - log type
        //					LogicLogLevel level - log level
        //					string message   - message format string
        //					params object [] - variable parameter list of args
        //
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintMessage(object sender, LogicLogType logicLogType, LogicLogLevel logicLogLevel, string message, params object[] args)
        {
            LogicLogEventHandler logHandler = Reporting.GetInstance()._logHandler;
            // Formatting happens before the handler check, so a bad format string throws even when
            // no handler is set.
            string text = string.Format(message, args);
            // Ordinal, case-sensitive comparison; a null _lastMessage differs from any non-null
            // text, so the first message always passes.
            bool flag = string.Compare(Reporting.GetInstance()._lastMessage, text, false) != 0;
            // Consecutive identical texts are dropped: "A","A","B","A" reaches the handler as
            // "A","B","A".
            if (flag && logHandler != null)
            {
                logHandler(sender, new LogicLogEventArgs(logicLogType, logicLogLevel, text, new object[0]));
                // _lastMessage is updated only when a handler exists, and the read and write are
                // not under a lock, so concurrent callers may both send the same text.
                Reporting.GetInstance()._lastMessage = text;
            }
        }

        //----------------------------------------------------------------------
        // PrintJobInfo
        //
        // Notes          : -
        // Arguments      : const Job& job -
        //
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintJobInfo(object sender, PoINT.Net.Job job)
        {
            if (job != null)
            {
                // Each field goes through the suppressing PrintMessage, so a field equal to the
                // previous logged text is skipped.
                string[] array = job.PrintFields();
                for (int i = 0; i < array.Length; i++)
                {
                    string text = array[i];
                    // The field text is passed as an argument, so braces inside a field are
                    // logged as they are.
                    Reporting.PrintMessage(sender, LogicLogType.Info, LogicLogLevel.Full, "{0}", new object[] { text });
                }
            }
        }

        //----------------------------------------------------------------------
        // PrintFunctionName
        //
        // Notes          : -
        // Arguments      : char* moduleInfo - name of class
        //					char* functionName - name of function
        // Return Value   : -
        //----------------------------------------------------------------------
        public static void PrintFunctionName(object sender, string moduleInfo, string functionName)
        {
            // Logs as "functionName [moduleInfo]"; argument order is swapped by the {1} {0}
            // placeholders.
            Reporting.PrintTraceMessage(sender, default(LogicLogType), "{1} [{0}]", new object[]
            {
                moduleInfo,
                functionName
            });
        }
    }
}
