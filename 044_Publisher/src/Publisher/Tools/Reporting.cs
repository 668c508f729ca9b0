/*
 * Writes application log messages to a per-process log file and shows modal message boxes to the
 * user. A single lazily created instance holds a resource interface that loads localized text by
 * resource ID, and the handler it subscribes to that interface's MessageReceived event writes each
 * reported string to the log file writer. The static WriteLogMessage overloads turn a MessageID, a
 * LogMessageId or a ClientLogEventArgs into a resource ID through ReportingMapper. They then call
 * _WriteLogMessage, which drops messages above the configured log level and hands the rest to the
 * resource interface's PrintMessage. The first call that creates the instance also writes a header
 * block to the log. The MessageBox helpers work apart from logging and share only the product name
 * used as a default title.
 */
using System;
using System.Text;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;
using PoINT.Resources;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using static PoINT.IO.File;

namespace Publisher.Tools
{
    /// <summary>
    /// Static facade over one private instance; callers never construct it and reach the instance
    /// only through GetInstance.
    /// </summary>
    internal class Reporting
    {
        #region Member Variables

        /// <summary>
        /// Guards only the creation step in GetInstance, so two threads racing on first use still
        /// build a single instance and a single header.
        /// </summary>
        private static object _padLock = new object();
        /// <summary>
        /// Null until the first GetInstance call; afterwards every logging call goes through this
        /// one object.
        /// </summary>
        private static Reporting _reporting = null;
        /// <summary>
        /// Holds the full log file path, file name included, once GetLogPath has built it, so the
        /// whole process logs into one file.
        /// </summary>
        private static string _logPath = null;
        /// <summary>
        /// Loads message text by resource ID, formats it with arguments and prints it; its
        /// MessageReceived event is the channel that feeds the log file.
        /// </summary>
        private IPPNGRES _resourceInterface = null;
        /// <summary>
        /// Receives every string delivered through MessageReceived; its file name is set once in
        /// the constructor.
        /// </summary>
        private PoINT.LogViewer.ILogFileWriter _logFileWriter = null;

        #endregion



        #region Constructors

        /// <summary>
        /// Subscribes the log handler and fixes the file name; calling GetLogPath here also creates
        /// the log directory on first use.
        /// </summary>
        private Reporting()
        {
            _resourceInterface = new PPNGRES();
            _resourceInterface.MessageReceived += new MessageEventHandler(ResourceInterface_MessageReceived);
            _logFileWriter = new PoINT.LogViewer.LogFileHandler();
            _logFileWriter.SetFileName(GetLogPath());
        }

        void ResourceInterface_MessageReceived(object sender, MessageEventArgs args)
        {
            // Each string in the batch becomes its own log entry, written in the order the event
            // supplies them.
            foreach (string message in args.Messages)
                _logFileWriter.WriteEntry(message);
        }

        private static string GetLogPath()
        {
            // Builds the path only while the cache is empty, so the timestamped file name is
            // chosen once and reused.
            if (string.IsNullOrEmpty(_logPath))
            {
                _logPath = StaticTools.GetConfigPath();
                _logPath = System.IO.Path.Combine(_logPath, "logfiles");
                // The "LogFilePath" profile value under "Config.Paths" replaces the default
                // entirely; the config path plus "logfiles" is only the fallback.
                _logPath = ApplicationSettings.GetProfileString("Config.Paths", "LogFilePath", _logPath);
                // The directory must exist before the writer opens a file in it, so it is created
                // here when missing.
                if (!Directory.Exists(_logPath))
                    Directory.CreateDirectory(_logPath);
                // The file name is appended last, giving "<log
                // directory>\Client_yyyy-MM-dd_HH-mm-ss.log".
                _logPath = System.IO.Path.Combine(_logPath, CreateLogFileName());
            }

            return _logPath;
        }

        private static string CreateLogFileName()
        {
            // Uses local time to the second, so two processes started within the same second build
            // the same file name.
            return String.Format(Program.NumberFormat, "Client_{0:yyyy}-{0:MM}-{0:dd}_{0:HH}-{0:mm}-{0:ss}.log", DateTime.Now);
        }

        /// <summary>
        /// Every banner line uses LogLevel.Error, so it passes the filter in _WriteLogMessage
        /// whenever the configured level is at or above Error. Runs inside GetInstance right after
        /// _reporting is assigned; the nested GetInstance calls therefore return the new instance
        /// instead of creating another.
        /// </summary>
        private void CreateLogFileHeader()
        {
            // MessageUnlocalizedString carries the literal text as its argument, so separator
            // lines skip resource lookup.
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, "########################################################################################");
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderProductName, Program.ProductName);
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, "#");
            // This resource takes two arguments, the product name followed by the application's
            // version.
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderVersion, Program.ProductName, Application.ProductVersion);
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, "#");
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderUserName, Environment.UserName);
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderComputerName, Environment.MachineName);
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderOSVersion, Program.GetVersionString());
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, "#");
            // Records the log file's own path inside the log, so a copied file still shows where
            // it came from.
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.LogHeaderLogFilePath, GetLogPath());
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, "########################################################################################");
            // Passes an empty string, which ends the header with a blank separating line.
            WriteLogMessage(LogType.Info, LogLevel.Error, MessageID.MessageUnlocalizedString, string.Empty);
        }
        #endregion



        #region Properties

        /// <summary>
        /// Reading this before any logging still creates the log directory and fixes the file name.
        /// </summary>
        public static string LogPath { get { return GetLogPath(); } }

        #endregion



        #region MessageBox functions

        /// <summary>
        /// Only the product name is substituted, and only when "{0}" is present; a message
        /// containing any higher index such as "{1}" makes string.Format throw. A call with two
        /// strings binds here rather than to the params overload, so the second string is taken as
        /// the message, not as a format argument.
        /// </summary>
        public static void ReportError(string title, string message)
        {
            if (message.IndexOf("{0}") > -1)
                message = string.Format(message, Program.ProductName);
            ReportMessage(title, message, MessageBoxIcon.Error);
        }

        /// <summary>
        /// A single-string call resolves to this overload, not the params one, so "{0}" is filled
        /// with the product name.
        /// </summary>
        public static void ReportError(string message)
        {
            if (message.IndexOf("{0}") > -1)
                message = string.Format(message, Program.ProductName);
            ReportMessage(message, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Formats with the caller's arguments only; the product name is not substituted here.
        /// </summary>
        public static void ReportError(string message, params object[] args)
        {
            ReportMessage(string.Format(message, args), MessageBoxIcon.Error);
        }

        /// <summary>
        /// The title is shown unformatted; only the message is formatted with args.
        /// </summary>
        public static void ReportError(string title, string message, params object[] args)
        {
            ReportMessage(title, string.Format(message, args), MessageBoxIcon.Error);
        }

        /// <summary>
        /// Uses the exclamation icon and the product name as title.
        /// </summary>
        public static void ReportWarning(string message)
        {
            ReportMessage(message, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Informational box with the asterisk icon and the product name as title.
        /// </summary>
        public static void ReportMessage(string message)
        {
            ReportMessage(Program.ProductName, message, MessageBoxIcon.Asterisk);
        }

        public static void ReportMessage(string title, string message)
        {
            ReportMessage(title, message, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Fills in the product name as title for the overloads that take none.
        /// </summary>
        private static void ReportMessage(string message, MessageBoxIcon icon)
        {
            ReportMessage(Program.ProductName, message, icon);
        }

        /// <summary>
        /// Every public Report* call ends here. A null or empty message shows nothing, and a
        /// non-empty one opens a modal OK box that blocks the calling thread until the user closes
        /// it.
        /// </summary>
        private static void ReportMessage(string title, string message, MessageBoxIcon icon)
        {
            if (string.IsNullOrEmpty(message) == false)
                MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }



        #endregion
  
        #region Instance handling

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops a second thread that waited on the lock from building another.
        /// </summary>
        private static Reporting GetInstance()
        {
            if (_reporting == null)
            {
                lock (_padLock)
                {
                    if (_reporting == null)
                    {
                        // The instance is assigned before the header is written, because
                        // CreateLogFileHeader calls back into GetInstance; assigning afterwards
                        // would make it recurse into creation again.
                        _reporting = new Reporting();
                        _reporting.CreateLogFileHeader();
                    }
                }
            }
            return _reporting;
        }
        #endregion

        #region Debug log function

        public static void WriteDebugLogMessage(PoINT.Tools.Logging.LogType logType, string messageID, params object[] args)
        {
            // Builds " Dbg: " plus the given text and passes it as the first argument of the
            // unlocalized-string resource, always at Debug level.
            WriteLogMessage(logType, PoINT.Tools.Logging.LogLevel.Debug, MessageID.MessageUnlocalizedString, string.Format(" Dbg: {0}", messageID), args);
        }

        public static void WriteDebugLogMessage(PoINT.Tools.Logging.LogType logType, string messageID, Exception e, params object[] args)
        {
            // With an exception, the prefixed text itself is handed to _WriteLogMessage as the
            // message ID, and the exception text is appended.
            GetInstance()._WriteLogMessage(logType, PoINT.Tools.Logging.LogLevel.Debug, e, string.Format(" Dbg: {0}", messageID), args);
        }

        #endregion



        #region Log functions

        public static void WriteLogMessage(PoINT.Tools.Logging.LogType logType, PoINT.Tools.Logging.LogLevel logLevel, MessageID messageID, params object[] args)
        {
            // Maps the MessageID to a resource ID and logs without exception text.
            GetInstance()._WriteLogMessage(logType, logLevel, null, ReportingMapper.MapMessageIDToResourceID(messageID), args);       
        }

        public static void WriteLogMessage(PoINT.Tools.Logging.LogType logType, PoINT.Tools.Logging.LogLevel logLevel, MessageID messageID, Exception e, params object[] args)
        {
            // Same mapping; a non-null exception adds its language-independent text after the
            // message.
            GetInstance()._WriteLogMessage(logType, logLevel, e, ReportingMapper.MapMessageIDToResourceID(messageID), args);       
        }


        /// <summary>
        /// Chooses one of four outputs: free text for an unknown LogId, a debug warning for an id
        /// with no resource, message plus reason text, or a plain localized message that may carry
        /// the inner exception. Any exception is swallowed, so a logging failure never reaches the
        /// caller.
        /// </summary>
        public static void WriteLogMessage(ClientLogEventArgs args)
        {
            try
            {
                Reporting reportingInstance = GetInstance();
                if (reportingInstance != null && args != null)
                {
                    // An unknown LogId means the event carries free text rather than a resource;
                    // empty text is dropped.
                    if (args.LogId == LogMessageId.Unknown)
                    {
                        string message = GetUnlocalizedMessage(args);
                        if (!string.IsNullOrEmpty(message))
                            reportingInstance._WriteLogMessage(args.LogType, args.LogLevel, null, "MSGID_STRING", message);
                    }
                    else
                    {
                        String resourceIdMessage = ReportingMapper.MapLogIdToResourceID(args.LogId);
                        String resourceIdError = null;
                        // An unknown reason leaves resourceIdError null, which selects the
                        // branches without reason text.
                        if (args.Reason != ErrorReasonCode.Unknown)
                            resourceIdError = ReportingMapper.MapReasonCodeToResourceID(args.Reason);

                        // A LogId with no mapped resource is still recorded, as a Debug-level
                        // warning naming the id.
                        if (string.IsNullOrEmpty(resourceIdMessage))
                            reportingInstance._WriteLogMessage(LogType.Warning, LogLevel.Debug, null, "MSGID_STRING", string.Format("Internal: Unknown message id: {0}", args.LogId));
                        else
                            if (!string.IsNullOrEmpty(resourceIdError))
                            {
                                // Both texts are loaded here and joined through "MSGID_STRINGCAT";
                                // in this branch any inner exception is not logged.
                                string message = reportingInstance._resourceInterface.LoadMessage(resourceIdMessage, args.Arguments);
                                string error = reportingInstance._resourceInterface.LoadMessage(resourceIdError);
                                reportingInstance._WriteLogMessage(args.LogType, args.LogLevel, null, "MSGID_STRINGCAT", message, error);
                            }
                            else
                            {
                                // Without a reason, the inner exception, when present, is appended
                                // to the localized message.
                                if (args.InnerException != null)
                                    reportingInstance._WriteLogMessage(args.LogType, args.LogLevel, args.InnerException, resourceIdMessage, args.Arguments);
                                else
                                    reportingInstance._WriteLogMessage(args.LogType, args.LogLevel, null, resourceIdMessage, args.Arguments);
                            }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Looks up the shared instance again instead of using this, so it behaves the same on
        /// whichever object it is called. Swallows every exception from loading or printing.
        /// </summary>
        internal void _WriteLogMessage(LogType logType, LogLevel logLevel, Exception exception, string messageID, params object[] args)
        {
            try
            {
                Reporting reportingInstance = GetInstance();
                if (reportingInstance != null)
                {
                    // The level is read from the "Config" profile section on every call,
                    // defaulting to 1.
                    LogLevel configuredLogLevel = (LogLevel)ApplicationSettings.GetProfileInt("Config", "LogLevel", 1);

                    // A message passes when its level value is at or below the configured one;
                    // with the default of 1, only levels whose value is 0 or 1 are printed.
                    if (logLevel <= configuredLogLevel)
                    {
                        if (exception != null)
                        {
                            // The message text is built from the resource first, then joined with
                            // the exception text through "MSGID_STRINGCAT".
                            string strMessage = reportingInstance._resourceInterface.LoadMessage(messageID, args);
                            string strError = GetLanguageIndependentExceptionText(exception);
                            reportingInstance._resourceInterface.PrintMessage(MapLogTypeToMessageType(logType), "MSGID_STRINGCAT", strMessage, strError);
                        }
                        else
                            reportingInstance._resourceInterface.PrintMessage(MapLogTypeToMessageType(logType), messageID, args);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string for a null exception. Type tests are exact, so a subclass of any
        /// listed type falls to the last branch.
        /// </summary>
        public static String GetLanguageIndependentExceptionText(Exception e)
        {
            string exceptionText = string.Empty;
            if (e != null)
            {
                Reporting reportingInstance = GetInstance();
                if (reportingInstance != null)
                {
                    if (e.GetType() == typeof(PoINT.AVSDK.AvException))
                    {
                        PoINT.AVSDK.AvException avEx = (PoINT.AVSDK.AvException)e;
                        string avExAvErrorCodeResourceID = ReportingMapper.MapAvMessageIDToResourceID(avEx.MessageId);
                        string avExErrorCodeResourceID = ReportingMapper.MapAvErrorCodeToResourceID(avEx.ErrorCode);
                        // Two resource texts, one from the message id and one from the error code,
                        // are joined through "MSGID_STRINGCAT".
                        exceptionText = reportingInstance._resourceInterface.LoadMessage("MSGID_STRINGCAT", reportingInstance._resourceInterface.LoadMessage(avExAvErrorCodeResourceID), reportingInstance._resourceInterface.LoadMessage(avExErrorCodeResourceID));
                    }
                    else if (e.GetType() == typeof(PoINT.DORRODOR.Net.PublisherException))
                    {
                        PublisherException cEx = (PublisherException)e;
                        exceptionText = reportingInstance._resourceInterface.LoadMessage(ReportingMapper.MapPublisherErrorToResourceID(cEx.ErrorCode));
                    }
                    else if (e.GetType() == typeof(Win32Exception))
                    {
                        Win32Exception win32Ex = (Win32Exception)e;
                        // The Win32 native error number is cast to NativeErrorCodes before it is
                        // mapped to a resource ID.
                        exceptionText = reportingInstance._resourceInterface.LoadMessage(ReportingMapper.MapWin32ExceptionToResourceID((NativeErrorCodes)win32Ex.NativeErrorCode));
                    }
                    else
                        exceptionText = reportingInstance._resourceInterface.LoadMessage(e.Message);
                }
            }
            return exceptionText;            
        }

        /// <summary>
        /// Returns an empty string unless the LogId is Unknown.
        /// </summary>
        private static string GetUnlocalizedMessage(ClientLogEventArgs args)
        {
            StringBuilder errorMessage = new StringBuilder();
            if (args != null)
            {
                // Only unlocalized messages have a message in args.Message
                if (args.LogId == LogMessageId.Unknown)
                {
                    // Message is a format string when Arguments is set; for example "Copy {0}
                    // failed" with ["a.txt"] gives "Copy a.txt failed".
                    if (args.Arguments != null)
                        errorMessage.Append(string.Format(args.Message, args.Arguments));
                    else
                        errorMessage.Append(args.Message);

                    if (args.Reason != ErrorReasonCode.Unknown)
                    {
                        // The reason text follows after a single space; an empty lookup adds
                        // nothing.
                        string reason = MapReasonCodeToMessage(args.Reason);
                        if (!string.IsNullOrEmpty(reason))
                            errorMessage.AppendFormat(" {0}", reason);
                    }

                    // Reads the level again, independently of _WriteLogMessage; the inner
                    // exception's message and type are appended only at Debug or above.
                    LogLevel configuredLogLevel = (LogLevel)ApplicationSettings.GetProfileInt("Config", "LogLevel", 1);
                    if (configuredLogLevel >= LogLevel.Debug && args.InnerException != null)
                        errorMessage.AppendFormat(" --- (Dbg Info: {0} ({1}))", args.InnerException.Message, args.InnerException.GetType());
                }
            }
            return errorMessage.ToString();
        }
                
        #endregion



        #region Mapping functions

        /// <summary>
        /// Maps the reason code to a resource ID, then loads that resource's text.
        /// </summary>
        internal static String MapReasonCodeToMessage(ErrorReasonCode errorReasonCode)
        {            
            String reasonCode = null;
            Reporting reportingInstance = GetInstance();
            if (reportingInstance != null)
                reasonCode = reportingInstance._resourceInterface.LoadMessage(ReportingMapper.MapReasonCodeToResourceID(errorReasonCode));            
            return reasonCode;
        }

        /// <summary>
        /// Reads strings straight from the project's resources without the resource interface.
        /// NotSet, and any value not listed, yields an empty string.
        /// </summary>
        internal static String MapPublisherErrorToMessage(PublisherError errorCode)
        {
        	string strMessage = string.Empty;
        
        	switch (errorCode) 
        	{        
                 case PublisherError.Sent :
                 {
                     strMessage = Properties.Resources.IDS_PUB_SENT;
                     break;
                 }
                 case PublisherError.Rejected :
                 {
                     strMessage = Properties.Resources.IDS_PUB_REJECTED;
                     break;
                 }
                 case PublisherError.Terminating :
                 {
                     strMessage = Properties.Resources.IDS_PUB_TERMINATING;
                     break;
                 }
                 case PublisherError.NotReady :
                 {
                     strMessage = Properties.Resources.IDS_PUB_NOT_READY;
                     break;
                 }
                 case PublisherError.Processing :
                 {
                     strMessage = Properties.Resources.IDS_PUB_PROCESSING;
                     break;
                 }
                 case PublisherError.Finished :
                 {
                     strMessage = Properties.Resources.IDS_PUB_FINISHED;
                     break;
                 }
                 case PublisherError.Failure :
                 {
                     strMessage = Properties.Resources.IDS_PUB_FAILURE;
                     break;
                 }
                 case PublisherError.NoPermission :
                 {
                     strMessage = Properties.Resources.IDS_PUB_NO_PERMISSION;
                     break;
                 }
                 case PublisherError.NoLicense :
                 {
                     strMessage = Properties.Resources.IDS_PUB_NO_LICENSE;
                     break;
                 }
                 case PublisherError.IncompatibleProtocol :
                 {
                     strMessage = Properties.Resources.IDS_PUB_INCOMPATIBLE_PROTOCOL;
                     break;
                 }
                 case PublisherError.MediaModeError :
                 {
                     strMessage = Properties.Resources.IDS_PUB_MEDIAMODE_ERROR;
                     break;
                 }
                 case PublisherError.JobBusy:
                 {
                     strMessage = Properties.Resources.IDS_PUB_JOB_BUSY;
                     break;
                 }
                 case PublisherError.NoSuitableServer:
                 {
                     strMessage = Properties.Resources.IDS_PUB_NO_SUITABLE_SERVER;
                     break;
                 }
                 case PublisherError.FileTransferFailed :
                 {
                     strMessage = Properties.Resources.IDS_PUB_FILETRANSFER_FAILED;
                     break;
                 }
                 case PublisherError.ConnectionFailed :
                 {
                     strMessage = Properties.Resources.IDS_PUB_CONNECTION_FAILED;
                     break;
                 }
                 case PublisherError.AccessDenied :
                 {
                     // AccessDenied and Internal use the general Error* strings instead of
                     // IDS_PUB_* ones.
                     strMessage = Properties.Resources.ErrorAccessDenied;
                     break;
                 }
                 case PublisherError.JobNotFound :
                 {
                     strMessage = Properties.Resources.IDS_PUB_JOB_NOT_FOUND;
                     break;
                 }
                 case PublisherError.IdentificationFailed :
                 {
                     strMessage = Properties.Resources.IDS_PUB_IDENTIFICATION_FAILED;
                     break;
                 }
                 case PublisherError.BadServer :
                 {
                     strMessage = Properties.Resources.IDS_PUB_BAD_SERVER;
                     break;
                 }
                 case PublisherError.BadParam :
                 {
                     strMessage = Properties.Resources.IDS_PUB_BAD_PARAM;
                     break;
                 }
                 case PublisherError.BadCredentials :
                 {
                     strMessage = Properties.Resources.IDS_PUB_BAD_CREDENTIALS;
                     break;
                 }
                 case PublisherError.Internal :
                 {
                     strMessage = Properties.Resources.ErrorInternal;
                     break;
                 }
                 case PublisherError.NotSet :
                 {
                     break;
                 }                
                 default :
                 {
                     break;
                 }
        	}
        	return strMessage;
        }


        /// <summary>
        /// Same two-step lookup as MapReasonCodeToMessage; empty string is the default.
        /// </summary>
        internal static String MapAvErrorCodeToMessage(PoINT.AVSDK.Base.avErr avErr)
        {            
            String avErrorCode = string.Empty;
            Reporting reportingInstance = GetInstance();
            if (reportingInstance != null)
                avErrorCode = reportingInstance._resourceInterface.LoadMessage(ReportingMapper.MapAvErrorCodeToResourceID(avErr));            
            return avErrorCode;
        }

        /// <summary>
        /// Matches exact types only, so derived exceptions, and types not listed, yield an empty
        /// string.
        /// </summary>
        internal static String MapExceptionToMessage(Exception exception)
        {            
            String exceptionMessage = string.Empty;
            if (exception != null)
            {
                if (exception.GetType() == typeof(FileNotFoundException))
                {
                    FileNotFoundException fnfEx = exception as FileNotFoundException;
                    // The only case that builds its text with a value taken from the exception:
                    // the missing file's name is inserted into the format.
                    exceptionMessage = string.Format(Publisher.Properties.Resources.ErrorFileNotFoundEx, fnfEx.FileName);
                }
                else if (exception.GetType() == typeof(DirectoryNotFoundException))
                {
                    exceptionMessage = Publisher.Properties.Resources.ErrorDirectoryNotFound;
                }
                else if (exception.GetType() == typeof(IOException))
                {
                    exceptionMessage = Publisher.Properties.Resources.ErrorIO;
                }
                else if (exception.GetType() == typeof(ArgumentNullException))
                {
                    exceptionMessage = Publisher.Properties.Resources.ErrorInvalidParam;
                }
                else if (exception.GetType() == typeof(PoINT.AVSDK.AvException))
                {
                    // Delegates to MapAvErrorCodeToMessage using the exception's error code.
                    exceptionMessage = MapAvErrorCodeToMessage(((PoINT.AVSDK.AvException)exception).ErrorCode);
                }
            }
            return exceptionMessage;            
        }
        /// <summary>
        /// MTDebug maps to Warning; any unlisted type keeps the Info default.
        /// </summary>
        private static PoINT.Tools.Logging.LogType MapMessageTypeToLogType(PoINT.Resources.MessageType messageType)
        {
            PoINT.Tools.Logging.LogType logType = PoINT.Tools.Logging.LogType.Info;
            switch (messageType)
            {
                case PoINT.Resources.MessageType.MTDebug:
                    logType = PoINT.Tools.Logging.LogType.Warning;
                    break;
                case PoINT.Resources.MessageType.Info:
                    logType = PoINT.Tools.Logging.LogType.Info;
                    break;
                case PoINT.Resources.MessageType.Warning:
                    logType = PoINT.Tools.Logging.LogType.Warning;
                    break;
                case PoINT.Resources.MessageType.Error:
                    logType = PoINT.Tools.Logging.LogType.Error;
                    break;
                default :
                    break;
            }
            return logType;
        }
        /// <summary>
        /// Used by _WriteLogMessage; any log type other than Info, Warning or Error prints as Info.
        /// </summary>
        private static PoINT.Resources.MessageType MapLogTypeToMessageType(PoINT.Tools.Logging.LogType logType)
        {
            PoINT.Resources.MessageType messageType = PoINT.Resources.MessageType.Info;
            switch (logType)
            {
                case PoINT.Tools.Logging.LogType.Info:
                    messageType = PoINT.Resources.MessageType.Info;
                    break;
                case PoINT.Tools.Logging.LogType.Warning:
                    messageType = PoINT.Resources.MessageType.Warning;
                    break;
                case PoINT.Tools.Logging.LogType.Error:
                    messageType = PoINT.Resources.MessageType.Error;
                    break;
                default:
                    break;
            }
            return messageType;
        }

        #endregion
    }
}
