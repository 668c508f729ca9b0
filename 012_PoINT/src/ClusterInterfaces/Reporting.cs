/*
 * Forwards log entries from anywhere in the process to one registered handler. Each static
 * LogMessage or LogException overload fetches a lazily created singleton and builds a
 * LogMessageEventArgs. The entry carries the type, the level, an optional file path, either free
 * text or a message code, the format arguments and, for LogException, an exception. It then calls
 * the handler synchronously. Until RegisterLogMessageEventHandler has been given a non-null
 * handler, every log call is dropped without trace. A later registration replaces the earlier
 * handler.
 */
using System;

namespace ClusterInterfaces
{
    #region enums

    /// <summary>
    /// Classifies an entry as info, error or warning; it travels beside the separate LogLevel in
    /// every LogMessageEventArgs.
    /// </summary>
    public enum LogType
    {
        Info,
        Error,
        Warning
    }

    /// <summary>
    /// Values are set explicitly, so reordering members does not change them; Debug and Trace sit
    /// at 10 and 11, apart from the 0 to 2 range.
    /// </summary>
    public enum LogLevel
    {
        Error = 0,
        Normal = 1,
        Full = 2,
        Debug = 10,
        Trace = 11
    }

    /// <summary>
    /// Members take implicit values in declaration order, so inserting one shifts the numeric value
    /// of every member after it.
    /// </summary>
    public enum LogMessageID
    {
        /// <summary>
        /// Empty has value 0, the enum default, and marks entries that carry free text instead of a
        /// code.
        /// </summary>
        Empty,

        #region Normal Messages

        StartFileTransferToLBServer,
        FileTransferSucceeded,
        RebalancingSucceeded,
        NumberOfCopiesChanged,
        NumberOfProducedMedia,
        JobFinished,
        AssignJobSucceeded,
        FailoverSucceeded,
        FailoverSucceededEx,
        AssignLBJobSucceeded,
        AssigningJobToUnit,
        TransmittingJobSucceeded,
        JobSplitted,
        AssignedPartJob,
        AssignedJob,
        RestartingJob,
        RestartJobSucceeded,
        InitializingFailover,
        EstimatedExecutionTime,
        JobProgress,
        CreatingConnection,
        RestoringConnection,
        RemovingConnection,
        NetworkInterfaceCreated,
        ConnectedToCommSvc,
        ConnectionToCommSvcClosed,
        NotificationFromProductionUnitReceived,
        NotificationFromLBUnitReceived,
        AddJobToLBUnit,
        AddJobToProductionUnit,
        ModifyJobToLBUnit,
        ModifyJobToProductionUnit,
        DeleteJobToLBUnit,
        DeleteJobToProductionUnit,
        SetStatusToLBUnit,
        SetStatusToProductionUnit,
        LockJobToLBUnit,
        LockJobToProductionUnit,
        UnlockJobToLBUnit,
        UnlockJobToProductionUnit,
        SendOIReplyToLBUnit,
        SendOIReplyToProductionUnit,
        UpdatingLease,
        GettingConnectionFromCommSvc,
        RemovingConnectionFromCommSvc,
        SettingInitialNumberOfLicenses,
        ReclaimingLicense,
        ClaimingLicense,
        ReleasingLicense,
        UpdatingLicense,
        SettingNumberOfLicenses,
        JobParameters,

        #endregion

        #region Error Messages

        /// <summary>
        /// Error codes continue the same implicit numbering after JobParameters, so adding a normal
        /// code above also shifts the value of every error code.
        /// </summary>
        ErrorFileTransferFailed,
        ErrorRemoveJobFailed,
        ErrorDeleteTempPathFailed,
        ErrorModifyJobFailed,
        ErrorRebalancingFailed,
        ErrorProductionUnitConnectionLost,
        ErrorConnectToProductionUnitFailed,
        ErrorAssignJobFailed,
        ErrorAssignJobFailedEx,
        ErrorFailoverFailed,
        ErrorFailoverFailedEx,
        ErrorDeleteTemporaryImageFailed,
        ErrorTransferLocalFileFailed,
        ErrorAssignLBJobFailed,
        ErrorStartJobFailed,
        ErrorWriteListToConfigFileFailed,
        ErrorLoadListFromConfigFileFailed,
        ErrorCreateLBJobFailed,
        RestartJobFailed,
        ErrorAbortFailover,
        ErrorLoadConfigFile,
        ErrorSafeConfigFile,
        ErrorSendNotification,
        ErrorGetConnectionNoLicense,
		ErrorGetConnectionNoPermission,
		ErrorGetConnectionBadIdentity,
        ErrorGetLicense,
        ErrorAddJobNoPermission,
        ErrorModifyJobNoPermission,
        ErrorDeleteJobNoPermission,
        ErrorStartJobNoPermission,
        ErrorStopJobNoPermission,
		ErrorGetIPFromCallContext,
		ErrorGetIPFromCallContextJobbed,
		ErrorResolveIPAddressFailed,
		ErrorResolveIdentityFailed,
		ErrorReleaseClusterMemberFailed,
		ErrorAssignClusterMemberFailed,
		ErrorGetProductionUnit,
		GettingConnectionFromCommSvcFailed,
		ErrorFileTransferFailedToProductionUnit,
		ErrorFileTransferFailedToClusterServer

        #endregion
    }

    #endregion

    #region delegates

    /// <summary>
    /// Reporting holds at most one delegate of this type and invokes it with the entry it builds.
    /// </summary>
    public delegate void LogMessageEventHandler(Object sender, LogMessageEventArgs args);

    #endregion

    /// <summary>
    /// An entry holds either a free-text message with MessageID Empty, or a message code with
    /// Message null; Arguments are kept for the receiver to format.
    /// </summary>
    public class LogMessageEventArgs : EventArgs
    {
        private LogType _logType;
        private LogLevel _logLevel;
        /// <summary>
        /// Left null by the two constructors that take no path.
        /// </summary>
        private String _logFilePath;
        private String _message;
        private LogMessageID _messageID;
        /// <summary>
        /// No constructor sets this; only the Exception setter fills it.
        /// </summary>
        private Exception _exception;
        /// <summary>
        /// Holds whatever reached the params array: an empty array when no extra arguments are
        /// given, or null if null is passed explicitly as the only argument.
        /// </summary>
        private Object[] _arguments;

        /// <summary>
        /// Free-text entry: MessageID is forced to Empty and LogFilePath stays null.
        /// </summary>
        public LogMessageEventArgs(LogType logType, LogLevel logLevel, String message, params Object[] args)
        {
            _logLevel = logLevel;
            _logType = logType;
            _message = message;
            _messageID = LogMessageID.Empty;
            _arguments = args;
        }

        /// <summary>
        /// Coded entry: Message is forced to null and LogFilePath stays null.
        /// </summary>
        public LogMessageEventArgs(LogType logType, LogLevel logLevel, LogMessageID messageID, params Object[] args)
        {
            _logLevel = logLevel;
            _logType = logType;
            _message = null;
            _messageID = messageID;
            _arguments = args;
        }

        /// <summary>
        /// Same as the free-text constructor, but also records a log file path.
        /// </summary>
        public LogMessageEventArgs(String logFilePath, LogType logType, LogLevel logLevel, String message, params Object[] args)
        {
            _logLevel = logLevel;
            _logType = logType;
            _logFilePath = logFilePath;
            _message = message;
            _messageID = LogMessageID.Empty;
            _arguments = args;
        }

        /// <summary>
        /// Same as the coded constructor, but also records a log file path.
        /// </summary>
        public LogMessageEventArgs(String logFilePath, LogType logType, LogLevel logLevel, LogMessageID messageID, params Object[] args)
        {
            _logLevel = logLevel;
            _logType = logType;
            _logFilePath = logFilePath;
            _message = null;
            _messageID = messageID;
            _arguments = args;
        }

        public LogType LogType
        {
            get { return _logType; }
        }

        public LogLevel LogLevel
        {
            get { return _logLevel; }
        }

        public String Message
        {
            get { return _message; }
        }

        public LogMessageID MessageID
        {
            get { return _messageID; }
        }

        public Object[] Arguments
        {
            get { return _arguments; }
        }

        public String LogFilePath
        {
            get { return _logFilePath; }
        }

        /// <summary>
        /// The only settable member, which is why the LogException overloads attach the exception
        /// after construction.
        /// </summary>
        public Exception Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
    }

    /// <summary>
    /// Static front end; all state lives in one lazily created instance reached through
    /// GetInstance.
    /// </summary>
    public class Reporting
    {
        #region fields

        /// <summary>
        /// Shared lock object that guards creation of the single instance.
        /// </summary>
        private static Object _padLock = new Object();
        private static Reporting _reporting;
        /// <summary>
        /// Holds a single delegate; registration overwrites it, and while it is null every log call
        /// returns without doing anything.
        /// </summary>
        private LogMessageEventHandler _logMessageEventHandler;

        #endregion

        #region methods

        /// <summary>
        /// Private, so the only instance is the one GetInstance creates.
        /// </summary>
        private Reporting()
        { }

        /// <summary>
        /// Takes the lock on every call, creates the instance on the first call and returns that
        /// same instance afterwards. The nested lock on the same object is re-entered by the thread
        /// that already holds it, so it does not block.
        /// </summary>
        private static Reporting GetInstance()
        {
            lock (_padLock)
            {
                if (_reporting == null)
                {
                    lock (_padLock)
                    { _reporting = new Reporting(); }
                }
                return _reporting;
            }
        }

        /// <summary>
        /// Assigns rather than combines, so an earlier handler stops receiving entries; passing
        /// null turns logging off. Entries logged before registration are not kept.
        /// </summary>
        public static void RegisterLogMessageEventHandler(LogMessageEventHandler logMessageEventHandler)
        {
            Reporting reporting = GetInstance();
            if (reporting != null)
            {
                reporting._logMessageEventHandler = logMessageEventHandler;
            }
        }

        /// <summary>
        /// Builds a free-text entry with a file path and calls the handler on the caller's thread;
        /// any exception the handler throws propagates to the caller.
        /// </summary>
        public static void LogMessage(Object sender, String path, LogType logType, LogLevel logLevel, String message, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            { reporting._logMessageEventHandler(sender, new LogMessageEventArgs(path, logType, logLevel, message, args)); }
        }

        /// <summary>
        /// Coded counterpart of the overload above; Message on the entry is null.
        /// </summary>
        public static void LogMessage(Object sender, String path, LogType logType, LogLevel logLevel, LogMessageID logMessageID, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            { reporting._logMessageEventHandler(sender, new LogMessageEventArgs(path, logType, logLevel, logMessageID, args)); }
        }

        /// <summary>
        /// Like the coded LogMessage with a path, but sets Exception on the entry before the
        /// handler sees it.
        /// </summary>
        public static void LogException(Object sender, String path, LogType logType, LogLevel logLevel, LogMessageID logMessageID, Exception e, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            {
                LogMessageEventArgs logMessageEventArgs = new LogMessageEventArgs(path, logType, logLevel, logMessageID, args);
                logMessageEventArgs.Exception = e;
                reporting._logMessageEventHandler(sender, logMessageEventArgs);
            }
        }

        /// <summary>
        /// The overloads without a path leave LogFilePath null on the entry.
        /// </summary>
        public static void LogMessage(Object sender, LogType logType, LogLevel logLevel, String message, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            { reporting._logMessageEventHandler(sender, new LogMessageEventArgs(logType, logLevel, message, args)); }
        }

        public static void LogMessage(Object sender, LogType logType, LogLevel logLevel, LogMessageID logMessageID, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            { reporting._logMessageEventHandler(sender, new LogMessageEventArgs(logType, logLevel, logMessageID, args)); }
        }

        /// <summary>
        /// Free-text entry with an exception attached before the handler is called.
        /// </summary>
        public static void LogException(Object sender, LogType logType, LogLevel logLevel, String message, Exception e, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            {
                LogMessageEventArgs logMessageEventArgs = new LogMessageEventArgs(logType, logLevel, message, args);
                logMessageEventArgs.Exception = e;
                reporting._logMessageEventHandler(sender, logMessageEventArgs);
            }
        }

        /// <summary>
        /// Coded entry with an exception attached before the handler is called; no path is
        /// recorded.
        /// </summary>
        public static void LogException(Object sender, LogType logType, LogLevel logLevel, LogMessageID logMessageID, Exception e, params Object[] args)
        {
            Reporting reporting = GetInstance();
            if (reporting != null && reporting._logMessageEventHandler != null)
            {
                LogMessageEventArgs logMessageEventArgs = new LogMessageEventArgs(logType, logLevel, logMessageID, args);
                logMessageEventArgs.Exception = e;
                reporting._logMessageEventHandler(sender, logMessageEventArgs);
            }
        }
        #endregion
    }
}
