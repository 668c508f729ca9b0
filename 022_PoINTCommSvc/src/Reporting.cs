/*
 * Static logging front end for the communication server, writing through one shared LogWriter.
 * InitLogging must run first: it places CommSvr.log under the common application data folder in
 * PoINT\PoINT Publisher and takes the level from the registry. WriteInitialLogEntries then writes
 * a header block, whose form depends on whether the writer reports a new file, followed by the
 * configured level. PrintLog formats a message with its arguments and hands it to the writer,
 * falling back to console output on any exception. LogicLogMessage_Received turns logic-layer
 * events into text, type and level through the three Map methods, then calls PrintLog.
 */
using System;
using System.IO;

using PoINT.CommSvc.Properties;
using PoINT.Tools.Logging;

namespace PoINT.CommSvc {
    internal class Reporting {
        private const string LOGFILE_NAME = "CommSvr.log";

        /// <summary>
        /// Shared by all callers. It stays null until InitLogging gets past the LogWriter
        /// constructor, and while it is null PrintLog drops every message without any output.
        /// </summary>
        private static LogWriter logWriter = null;

        #region Constructor
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private Reporting() {
        }
        #endregion

        #region InitLogging()
        /// <summary>
        /// Calling this again replaces the shared writer with a new one on the same path.
        /// </summary>
        public static void InitLogging() {
            // Any exception here is swallowed, so the caller cannot tell whether logging was set
            // up. A failure before the writer is created leaves logWriter null.
            try {
                // Example: with CommonApplicationData at C:\ProgramData, the file is
                // C:\ProgramData\PoINT\PoINT Publisher\CommSvr.log.
                string logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                logPath = System.IO.Path.Combine(logPath, "PoINT");
                logPath = System.IO.Path.Combine(logPath, "PoINT Publisher");
                logPath = System.IO.Path.Combine(logPath, LOGFILE_NAME);
            
                // The writer is assigned before the registry is read, so a registry failure still
                // leaves logging on, at whatever level LogWriter starts with.
                logWriter = new LogWriter(logPath);

                // The level comes from the LogValue named LogLevel under SOFTWARE\PoINT\PoINT
                // Publisher\CommSvr in the local machine hive, and the stored integer is cast
                // directly to LogLevel.
                PoINT.Tools.Registry registry = new PoINT.Tools.Registry(PoINT.Tools.MainKey.LocalMachine);
                // When the LogLevel registry value is absent, Full is the fallback level.
                logWriter.LogLevel = (PoINT.Tools.Logging.LogLevel)registry.GetProfileInt(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr", "LogLevel", (int)PoINT.Tools.Logging.LogLevel.Full);
            } catch (Exception) {
            }
        }
        #endregion

        #region WriteInitialLogEntries()
        /// <summary>
        /// logWriter is read without a null check, so this throws if InitLogging did not create the
        /// writer. It has to run after InitLogging and before other output, so that the header
        /// comes first among the session's entries.
        /// </summary>
        public static void WriteInitialLogEntries() {
            CreateLogHeader(logWriter.LogPath, logWriter.IsNewFile);

            // The level line uses LogLevel.Error like every header line and reports the level set
            // in InitLogging.
            PrintLog(PoINT.Tools.Logging.LogType.Info, PoINT.Tools.Logging.LogLevel.Error, "LogLevel: {0}", logWriter.LogLevel.ToString());
        }
        #endregion

        #region CreateLogHeader()
        /// <summary>
        /// True writes the full header and false the shorter reopen block. Every line is Info at
        /// LogLevel.Error and goes through PrintLog, so the resource texts act as format strings
        /// filled from the given arguments.
        /// </summary>
        private static void CreateLogHeader(string logPath, bool bCreateNew) {
            if (bCreateNew == true) {
                // New-file block order: separator, title, version, then user, computer and OS,
                // then the log path, with the groups split by blank lines.
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_TITLE, MainClass.ProductName);
                // String.Empty as the format yields an empty line.
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_VERSION, MainClass.ProductName, MainClass.ProductVersion);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_USER, System.Environment.UserName);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_COMPUTER, System.Environment.MachineName);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_OS, System.Environment.OSVersion.ToString());
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                // Only the new-file block records where the log file lives.
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_LOGPATH, logPath);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
            } else {
                // Two blank lines first set this session apart from earlier text. This block uses
                // the file-open text in place of the title and version lines, and it has no log
                // path line.
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);

                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_FILEOPEN, MainClass.ProductName, MainClass.ProductVersion);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_USER, System.Environment.UserName);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_COMPUTER, System.Environment.MachineName);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_OS, System.Environment.OSVersion.ToString());
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.Info, Tools.Logging.LogLevel.Error, String.Empty);
            }
        }
        #endregion

        #region PrintLog()
        /// <summary>
        /// message is a composite format string even when args is empty, so a literal brace in it
        /// makes string.Format throw. Example: message "Job {0} done" with args {7} is written as
        /// "Job 7 done".
        /// </summary>
        public static void PrintLog(PoINT.Tools.Logging.LogType logType, PoINT.Tools.Logging.LogLevel logLevel, string message, params object[] args) {
            try {
                if (logWriter != null) {
                    string text = string.Format(message, args);

                    logWriter.Print(logType, logLevel, text);
                }
            } catch {
                // Any failure in formatting or writing lands here. The details go to the console
                // in red, and the previous colour is restored afterwards.
                ConsoleColor saveColor = Console.ForegroundColor;

                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(" Dbg: Exception in PrintLog!");
                Console.WriteLine("    - LogType: {0}, LogLevel: {1}", logType, logLevel);
                Console.WriteLine("    - Message: {0}", message);
                Console.WriteLine("    - Arguments:");
                // Each argument is printed on its own line, so the unformatted input can be
                // inspected.
                foreach (object obj in args) {
                    Console.WriteLine("      - {0}", obj);
                }
                Console.WriteLine(" EndDbg: Exception in PrintLog!");
                Console.ForegroundColor = saveColor;
            }
        }
        #endregion

        #region LogicLogMessage_Received
        /// <summary>
        /// A LogId other than Unknown selects a resource text; Unknown uses the free text in
        /// args.Message. In both cases a suffix names the origin, and args.Arguments fill in the
        /// format placeholders.
        /// </summary>
        internal static void LogicLogMessage_Received(object sender, LogicLogEventArgs args) {
            if (args.LogId != LogicLogId.Unknown) {
                // Set only for the ids listed below, and it takes priority over the sender checks
                // that follow.
                bool bPipeMessage = false;

                // These fourteen ids always get the [Pipe] suffix, whatever the sender is.
                if (((LogicLogId)args.LogId == LogicLogId.PipeErrorSendJobAddedFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeErrorSendJobChangedFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeErrorSendStatusChangedFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeErrorSendConfigChangedFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeErrorSendLdrDataFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeErrorSendPermissionChangedFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageString) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageLogonPermission) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageLogonLicence) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageLogonUser) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageFileRead) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageFileWrite) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageCreateThreadFailed) ||
                    ((LogicLogId)args.LogId == LogicLogId.PipeMessageNoMemory))
                    bPipeMessage = true;

                string strMessage = null;

                // The resource text is inserted here as an argument, so its own placeholders
                // survive to be filled from args.Arguments in PrintLog. Sender types are compared
                // exactly, so a subclass of Connection or CommunicationServer gets no suffix.
                if (bPipeMessage == true)
                    strMessage = string.Format("{0} [Pipe]", MapLogicMessageIdToMessage(args.LogId));
                else if (sender != null && sender.GetType() == typeof(PoINT.CommSvc.Connection))
                    strMessage = string.Format("{0} [Connection]", MapLogicMessageIdToMessage(args.LogId));
                else if (sender != null && sender.GetType() == typeof(PoINT.CommSvc.CommunicationServer))
                    strMessage = string.Format("{0} [CommSvr]", MapLogicMessageIdToMessage(args.LogId));
                else if (sender != null && sender.GetType() == typeof(string))
                    strMessage = string.Format("{0} [{1}]", MapLogicMessageIdToMessage(args.LogId), sender);
                else
                    strMessage = MapLogicMessageIdToMessage(args.LogId);

                // Type and level are mapped from the logic enums, and unmapped values fall back to
                // Info and Normal.
                Reporting.PrintLog(MapLogicLogTypeToLogType(args.LogType), MapLogicLogLevelToLogLevel(args.LogLevel), strMessage, args.Arguments);
            } else {
                // args.Message becomes part of the format string passed to PrintLog, so braces in
                // the free text are treated as placeholders. An unmatched brace sends the entry to
                // the console fallback instead of the log.
                string strMessage = string.Empty;

                if (sender != null && sender.GetType() == typeof(PoINT.CommSvc.Connection))
                    strMessage = string.Format("{0} [Connection]", args.Message);
                else if (sender != null && sender.GetType() == typeof(PoINT.CommSvc.CommunicationServer))
                    strMessage = string.Format("{0} [CommSvr]", args.Message);
                else if (sender != null && sender.GetType() == typeof(string))
                    strMessage = string.Format("{0} [{1}]", args.Message, sender);
                else 
                    strMessage = args.Message;

                Reporting.PrintLog(MapLogicLogTypeToLogType(args.LogType), MapLogicLogLevelToLogLevel(args.LogLevel), strMessage, args.Arguments);
            }
        }

        /// <summary>
        /// Returns an empty string for any id without a case, Unknown included, so such an event is
        /// logged as its suffix alone. For example, "{0} [Connection]" with an empty text gives "
        /// [Connection]".
        /// </summary>
        internal static string MapLogicMessageIdToMessage(LogicLogId logId) {
            string strResult = string.Empty;

            // Each case copies one resource string, and the switch has no default, so the empty
            // initial value stands for unmapped ids.
            switch ((LogicLogId)logId) {
            case LogicLogId.ErrorAcknowledgeFailed:
                strResult = Resources.IDS_ERROR_ACKNOWLEDGE_TRANSFER_FAILED;
                break;
            case LogicLogId.ErrorAddDeviceToListFailed:
                strResult = Resources.IDS_ERROR_ADD_DEVICETOLIST_FAILED;
                break;
            case LogicLogId.ErrorAddDeviceToListFailedEx:
                strResult = Resources.IDS_ERROR_ADD_DEVICETOLIST_FAILED_EX;
                break;
            case LogicLogId.ErrorAddJobFailed:
                strResult = Resources.IDS_ERROR_ADD_JOB_FAILED;
                break;
            case LogicLogId.ErrorAddJobToListFailed:
                strResult = Resources.IDS_ERROR_ADD_JOBTOLIST_FAILED;
                break;
            case LogicLogId.ErrorAuthenticateFailed:
                strResult = Resources.IDS_ERROR_AUTHENTICATE_FAILED;
                break;
            case LogicLogId.ErrorConntectToEnumServerFailed:
                strResult = Resources.IDS_ERROR_CONNECT_ENUMSERVER_FAILED;
                break;
            case LogicLogId.ErrorConnectFailed:
                strResult = Resources.IDS_ERROR_CONNECT_FAILED;
                break;
            case LogicLogId.ErrorCreateConnectionFailed:
                strResult = Resources.IDS_ERROR_CREATE_CONNECTION_FAILED;
                break;
            case LogicLogId.ErrorCreateJobFailed:
                strResult = Resources.IDS_ERROR_CREATE_JOB_FAILED;
                break;
            case LogicLogId.ErrorCreateServerConnectionFailed:
                strResult = Resources.IDS_ERROR_CREATE_SERVERCONNECTION_FAILED;
                break;
            case LogicLogId.ErrorDisposeConnectionFailed:
                strResult = Resources.IDS_ERROR_DISPOSE_CONNECTION_FAILED;
                break;
            case LogicLogId.ErrorGetDefaultsFailed:
                strResult = Resources.IDS_ERROR_GET_DEFAULTS_FAILED;
                break;
            case LogicLogId.ErrorGetDeviceConfigFailed:
                strResult = Resources.IDS_ERROR_GET_DEVICECONFIG_FAILED;
                break;
            case LogicLogId.ErrorGetLoaderDataFailed:
                strResult = Resources.IDS_ERROR_GET_LOADERDATA_FAILED;
                break;
            case LogicLogId.ErrorGetLicensesFailed:
                strResult = Resources.IDS_ERROR_GET_LICENSES_FAILED;
                break;
            case LogicLogId.ErrorGetJobInfoFailed:
                strResult = Resources.IDS_ERROR_GET_JOBINFO_FAILED;
                break;
            case LogicLogId.ErrorGetMediaCapacityFailed:
                strResult = Resources.IDS_ERROR_GET_MEDIACAPACITIES_FAILED;
                break;
            case LogicLogId.ErrorGetServerInstancesFailed:
                strResult = Resources.IDS_ERROR_GET_SERVERINSTANCES_FAILED;
                break;
            case LogicLogId.ErrorGetServerStatusFailed:
                strResult = Resources.IDS_ERROR_GET_SERVERSTATUS_FAILED;
                break;
            case LogicLogId.ErrorIncompatibleProtocol:
                strResult = Resources.IDS_ERROR_INCOMPATIBLE_PROTOCOL;
                break;
            case LogicLogId.ErrorInvalidNotification:
                strResult = Resources.IDS_ERROR_INVALID_NOTIFICATION;
                break;
            case LogicLogId.ErrorJobBusy:
                strResult = Resources.IDS_ERROR_JOB_BUSY;
                break;
            case LogicLogId.ErrorJobNotFound:
                strResult = Resources.IDS_ERROR_JOB_NOTFOUND;
                break;
            case LogicLogId.ErrorLogonFailed:
                strResult = Resources.IDS_ERROR_LOGON_FAILED;
                break;
            case LogicLogId.ErrorLogoffFailed:
                strResult = Resources.IDS_ERROR_LOGOFF_FAILED;
                break;
            case LogicLogId.ErrorModifyJobFailed:
                strResult = Resources.IDS_ERROR_MODIFY_JOB_FAILED;
                break;
            case LogicLogId.ErrorNotReady:
                strResult = Resources.IDS_ERROR_NOTREADY;
                break;
            case LogicLogId.ErrorOperationFailed:
                strResult = Resources.IDS_ERROR_OPERATION_FAILED;
                break;
            case LogicLogId.ErrorOperationNotLicensed:
                strResult = Resources.IDS_ERROR_OPERATION_NOTLICENSED;
                break;
            case LogicLogId.ErrorOperationNotPermitted:
                strResult = Resources.IDS_ERROR_OPERATION_NOTPERMITTED;
                break;
            case LogicLogId.ErrorOperationRejected:
                strResult = Resources.IDS_ERROR_OPERATION_REJECTED;
                break;
            case LogicLogId.ErrorRemoveJobFailed:
                strResult = Resources.IDS_ERROR_REMOVE_JOB_FAILED;
                break;
            case LogicLogId.ErrorRemoveJobFromList:
                strResult = Resources.IDS_ERROR_REMOVE_JOBFROMLIST_FAILED;
                break;
            case LogicLogId.ErrorSendAcknowledgementFailed:
                strResult = Resources.IDS_ERROR_SEND_ACKNOWLEDGEMENT_FAILED;
                break;
            case LogicLogId.ErrorSendOperatorReplyFailed:
                strResult = Resources.IDS_ERROR_SEND_OPERATORREPLY_FAILED;
                break;
            case LogicLogId.ErrorSendNotificationFailed:
                strResult = Resources.IDS_ERROR_SEND_NOTIFICAITON_FAILED;
                break;
            case LogicLogId.ErrorUnauthenticateFailed:
                strResult = Resources.IDS_ERROR_UNAUTHENTICATE_FAILED;
                break;
            case LogicLogId.ErrorUpdateDeviceInListFailed:
                strResult = Resources.IDS_ERROR_UPDATE_DEVICEINLIST_FAILED;
                break;
            case LogicLogId.ErrorUpdateJobInListFailed:
                strResult = Resources.IDS_ERROR_UPDATE_JOBINLIST_FAILED;
                break;
            // Uses the same text as PipeMessageString, but only the pipe id gets the [Pipe] suffix
            // in LogicLogMessage_Received.
            case LogicLogId.MessageParameter:
                strResult = Resources.IDS_MSG_STRING;
                break;
            case LogicLogId.PipeErrorSendJobAddedFailed:
                strResult = Resources.IDS_ERROR_SEND_JOBADDED_FAILED;
                break;
            case LogicLogId.PipeErrorSendJobChangedFailed:
                strResult = Resources.IDS_ERROR_SEND_JOBCHANGED_FAILED;
                break;
            case LogicLogId.PipeErrorSendStatusChangedFailed:
                strResult = Resources.IDS_ERROR_SEND_STATUSCHANGED_FAILED;
                break;
            case LogicLogId.PipeErrorSendConfigChangedFailed:
                strResult = Resources.IDS_ERROR_SEND_CONFIGCHANGED_FAILED;
                break;
            case LogicLogId.PipeErrorSendLdrDataFailed:
                strResult = Resources.IDS_ERROR_SEND_LOADERDATACHANGED_FAILED;
                break;
            case LogicLogId.PipeErrorSendPermissionChangedFailed:
                strResult = Resources.IDS_ERROR_SEND_PERMISSIONCHANGED_FAILED;
                break;
            case LogicLogId.PipeMessageString:
                strResult = Resources.IDS_MSG_STRING;
                break;
            case LogicLogId.PipeMessageLogonPermission:
                strResult = Resources.IDS_MSG_LOGON_PERMISSION;
                break;
            case LogicLogId.PipeMessageLogonLicence:
                strResult = Resources.IDS_MSG_LOGON_LICENSE;
                break;
            case LogicLogId.PipeMessageLogonUser:
                strResult = Resources.IDS_MSG_LOGON_USER;
                break;
            case LogicLogId.PipeMessageFileRead:
                strResult = Resources.IDS_MSG_FILEREAD;
                break;
            case LogicLogId.PipeMessageFileWrite:
                strResult = Resources.IDS_MSG_FILEWRITE;
                break;
            case LogicLogId.PipeMessageCreateThreadFailed:
                strResult = Resources.IDS_ERROR_CREATE_THREAD_FAILED;
                break;
            case LogicLogId.PipeMessageNoMemory:
                strResult = Resources.IDS_ERROR_NOMEMORY;
                break;
            case LogicLogId.InfoConnectedToPPInstance:
                strResult = Resources.IDS_INFO_CONNECTED_TO_PPINSTANCE;
                break;
            case LogicLogId.InfoCreateConnectionForUser:
                strResult = Resources.IDS_INFO_CREATE_CONNECTION;
                break;
            case LogicLogId.InfoDisconnectedPPInstance:
                strResult = Resources.IDS_INFO_DISCONNECTED_PPINSTANCE;
                break;
            case LogicLogId.InfoDisposeConnection:
                strResult = Resources.IDS_INFO_DISPOSE_CONNECTION;
                break;
            }
            
            return strResult;
        }

        /// <summary>
        /// An unmapped type falls back to Info.
        /// </summary>
        internal static PoINT.Tools.Logging.LogType MapLogicLogTypeToLogType(LogicLogType type) {
            PoINT.Tools.Logging.LogType logType = PoINT.Tools.Logging.LogType.Info;

            switch ((LogicLogType)type) {
            case LogicLogType.Info:
                logType = PoINT.Tools.Logging.LogType.Info;
                break;
            case LogicLogType.Error:
                logType = PoINT.Tools.Logging.LogType.Error;
                break;
            case LogicLogType.Warning:
                logType = PoINT.Tools.Logging.LogType.Warning;
                break;
            }

            return logType;
        }

        /// <summary>
        /// An unmapped level falls back to Normal, whereas InitLogging falls back to Full for the
        /// configured level.
        /// </summary>
        internal static PoINT.Tools.Logging.LogLevel MapLogicLogLevelToLogLevel(LogicLogLevel level) {
            PoINT.Tools.Logging.LogLevel logLevel = PoINT.Tools.Logging.LogLevel.Normal;

            // Debug, Error, Normal, Full and Trace each map to the LogLevel member of the same
            // name.
            switch ((LogicLogLevel)level) {
            case LogicLogLevel.Debug:
                logLevel = PoINT.Tools.Logging.LogLevel.Debug;
                break;
            case LogicLogLevel.Error:
                logLevel = PoINT.Tools.Logging.LogLevel.Error;
                break;
            case LogicLogLevel.Normal:
                logLevel = PoINT.Tools.Logging.LogLevel.Normal;
                break;
            case LogicLogLevel.Full:
                logLevel = PoINT.Tools.Logging.LogLevel.Full;
                break;
            case LogicLogLevel.Trace:
                logLevel = PoINT.Tools.Logging.LogLevel.Trace;
                break;
            }

            return logLevel;
        }
        #endregion
    }
}
