using System;
using System.IO;

using PoINT.CommSvc.Properties;
using PoINT.Tools.Logging;

namespace PoINT.CommSvc {
    /// <summary>
    /// Static logging front end for the communication server: owns the single log writer, writes
    /// the header block, and turns logic-layer log events into formatted lines.
    /// </summary>
    internal class Reporting {
        private const string LOGFILE_NAME = "CommSvr.log";

        /// <summary>
        /// Stays null until InitLogging succeeds; PrintLog checks for null, but
        /// WriteInitialLogEntries does not and throws if InitLogging failed.
        /// </summary>
        private static LogWriter logWriter = null;

        #region Constructor
        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private Reporting() {
        }
        #endregion

        #region InitLogging()
        /// <summary>
        /// Builds the log path under the common application data folder, e.g.
        /// "&lt;CommonAppData&gt;\PoINT\PoINT Publisher\CommSvr.log", then reads the level from the
        /// registry. Any exception is swallowed, leaving logWriter null or with its default level,
        /// so logging silently turns into a no-op instead of stopping the service.
        /// </summary>
        public static void InitLogging() {
            try {
                string logPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                logPath = System.IO.Path.Combine(logPath, "PoINT");
                logPath = System.IO.Path.Combine(logPath, "PoINT Publisher");
                logPath = System.IO.Path.Combine(logPath, LOGFILE_NAME);
            
                logWriter = new LogWriter(logPath);

                PoINT.Tools.Registry registry = new PoINT.Tools.Registry(PoINT.Tools.MainKey.LocalMachine);
                // When the LogLevel registry value is absent, Test is the fallback level.
                logWriter.LogLevel = (PoINT.Tools.Logging.LogLevel)registry.GetProfileInt(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr", "LogLevel", (int)PoINT.Tools.Logging.LogLevel.Test);
            } catch (Exception) {
            }
        }
        #endregion

        #region WriteInitialLogEntries()
        /// <summary>
        /// Must run after InitLogging; it dereferences logWriter directly, and Service.OnStart
        /// catches the resulting exception when initialization failed.
        /// </summary>
        public static void WriteInitialLogEntries() {
            CreateLogHeader(logWriter.LogPath, logWriter.IsNewFile);

            PrintLog(PoINT.Tools.Logging.LogType.None, PoINT.Tools.Logging.LogLevel.None, "LogLevel: {0}", logWriter.LogLevel.ToString());
        }
        #endregion

        #region CreateLogHeader()
        /// <summary>
        /// A new file gets a full title and version block that includes the log path. An existing
        /// file gets two blank lines to set it apart from earlier runs, then a shorter "file
        /// opened" block with no path.
        /// </summary>
        private static void CreateLogHeader(string logPath, bool bCreateNew) {
            if (bCreateNew == true) {
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_TITLE, MainClass.ProductName);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_VERSION, MainClass.ProductName, MainClass.ProductVersion);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_USER, System.Environment.UserName);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_COMPUTER, System.Environment.MachineName);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_OS, System.Environment.OSVersion.ToString());
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_LOGPATH, logPath);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
            } else {
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);

                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_FILEOPEN, MainClass.ProductName, MainClass.ProductVersion);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_USER, System.Environment.UserName);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_COMPUTER, System.Environment.MachineName);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_OS, System.Environment.OSVersion.ToString());
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, Resources.IDS_LOGHEADER_SEPARATOR);
                Reporting.PrintLog(Tools.Logging.LogType.None, Tools.Logging.LogLevel.None, String.Empty);
            }
        }
        #endregion

        #region PrintLog()
        /// <summary>
        /// message is a composite format string, so literal braces in it must be doubled or
        /// string.Format throws. Any failure, including a bad format or a writer error, is echoed
        /// in red to the console and never reaches the caller.
        /// </summary>
        public static void PrintLog(PoINT.Tools.Logging.LogType logType, PoINT.Tools.Logging.LogLevel logLevel, string message, params object[] args) {
            try {
                if (logWriter != null) {
                    string text = string.Format(message, args);

                    logWriter.Print(logType, logLevel, text);
                }
            } catch {
                // The colour is saved and restored so the console keeps its previous colour after
                // the debug dump.
                ConsoleColor saveColor = Console.ForegroundColor;

                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(" Dbg: Exception in PrintLog!");
                Console.WriteLine("    - LogType: {0}, LogLevel: {1}", logType, logLevel);
                Console.WriteLine("    - Message: {0}", message);
                Console.WriteLine("    - Arguments:");
                // args cannot be null when called with params and no arguments, but an explicit
                // null array would throw here, inside the catch block.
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
        /// A LogId other than NoLogId selects a resource text; NoLogId uses the free text in
        /// args.Message. In both cases a suffix names the origin, and args.Arguments fill in the
        /// format placeholders.
        /// </summary>
        internal static void LogicLogMessage_Received(object sender, LogicLogEventArgs args) {
            if (args.LogId != LogicLogId.NoLogId) {
                bool bPipeMessage = false;

                // These IDs are always tagged "[Pipe]" whatever the sender, so the pipe check must
                // stay ahead of the sender-type checks.
                if (((LogicLogId)args.LogId == LogicLogId.SendMessage_AddJob_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.SendMessage_ChangeJob_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.SendMessage_ChangeStatus_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.SendMessage_ChangeConfig_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.SendMessage_ChangeLoaderData_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.SendMessage_ChangePermissions_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.MessagePipe_ReceivedCompleted) ||
                    ((LogicLogId)args.LogId == LogicLogId.DebugLogon_CheckPermissions) ||
                    ((LogicLogId)args.LogId == LogicLogId.DebugLogon_CheckLicense) ||
                    ((LogicLogId)args.LogId == LogicLogId.DebugLogon_CheckUser) ||
                    ((LogicLogId)args.LogId == LogicLogId.FileRead_Message) ||
                    ((LogicLogId)args.LogId == LogicLogId.FileWrite_Message) ||
                    ((LogicLogId)args.LogId == LogicLogId.ErrorCreateThread_Failed) ||
                    ((LogicLogId)args.LogId == LogicLogId.ErrorNoMemory))
                    bPipeMessage = true;

                string strMessage = null;

                // The checks compare exact types, so a subclass of Connection or
                // CommunicationServer falls to the untagged branch. A string sender is used as the
                // tag text, e.g. "msg [Loader]".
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

                Reporting.PrintLog(MapLogicLogTypeToLogType(args.LogType), MapLogicLogLevelToLogLevel(args.LogLevel), strMessage, args.Arguments);
            } else {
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
        /// An ID with no case here returns an empty string, which logs a blank line. A new
        /// LogicLogId therefore needs a case here to be readable.
        /// </summary>
        internal static string MapLogicMessageIdToMessage(LogicLogId logId) {
            string strResult = string.Empty;

            switch ((LogicLogId)logId) {
            case LogicLogId.Error_AcknowledgeTransfer_Failed:
                strResult = Resources.IDS_ERROR_ACKNOWLEDGE_TRANSFER_FAILED;
                break;
            case LogicLogId.Error_AddDeviceToList_Failed:
                strResult = Resources.IDS_ERROR_ADD_DEVICETOLIST_FAILED;
                break;
            case LogicLogId.Error_AddDeviceToList_FailedEx:
                strResult = Resources.IDS_ERROR_ADD_DEVICETOLIST_FAILED_EX;
                break;
            case LogicLogId.Error_AddJob_Failed:
                strResult = Resources.IDS_ERROR_ADD_JOB_FAILED;
                break;
            case LogicLogId.Error_AddJobToList_Failed:
                strResult = Resources.IDS_ERROR_ADD_JOBTOLIST_FAILED;
                break;
            case LogicLogId.Error_Authenticate_Failed:
                strResult = Resources.IDS_ERROR_AUTHENTICATE_FAILED;
                break;
            case LogicLogId.Error_Connect_EnumServer_Failed:
                strResult = Resources.IDS_ERROR_CONNECT_ENUMSERVER_FAILED;
                break;
            case LogicLogId.Error_Connect_Failed:
                strResult = Resources.IDS_ERROR_CONNECT_FAILED;
                break;
            case LogicLogId.Error_CreateConnection_Failed:
                strResult = Resources.IDS_ERROR_CREATE_CONNECTION_FAILED;
                break;
            case LogicLogId.Error_CreateJob_Failed:
                strResult = Resources.IDS_ERROR_CREATE_JOB_FAILED;
                break;
            case LogicLogId.Error_CreateServerConnection_Failed:
                strResult = Resources.IDS_ERROR_CREATE_SERVERCONNECTION_FAILED;
                break;
            case LogicLogId.Error_DisposeConnection_Failed:
                strResult = Resources.IDS_ERROR_DISPOSE_CONNECTION_FAILED;
                break;
            case LogicLogId.Error_GetDefaults_Failed:
                strResult = Resources.IDS_ERROR_GET_DEFAULTS_FAILED;
                break;
            case LogicLogId.Error_GetDeviceConfig_Failed:
                strResult = Resources.IDS_ERROR_GET_DEVICECONFIG_FAILED;
                break;
            case LogicLogId.Error_GetLoaderData_Failed:
                strResult = Resources.IDS_ERROR_GET_LOADERDATA_FAILED;
                break;
            case LogicLogId.Error_GetLicenses_Failed:
                strResult = Resources.IDS_ERROR_GET_LICENSES_FAILED;
                break;
            case LogicLogId.Error_GetJobInfo_Failed:
                strResult = Resources.IDS_ERROR_GET_JOBINFO_FAILED;
                break;
            case LogicLogId.Error_GetMediaCapacities_Failed:
                strResult = Resources.IDS_ERROR_GET_MEDIACAPACITIES_FAILED;
                break;
            case LogicLogId.Error_GetServerInstances_Failed:
                strResult = Resources.IDS_ERROR_GET_SERVERINSTANCES_FAILED;
                break;
            case LogicLogId.Error_GetServerStatus_Failed:
                strResult = Resources.IDS_ERROR_GET_SERVERSTATUS_FAILED;
                break;
            case LogicLogId.Error_IncompatibelProtocol:
                strResult = Resources.IDS_ERROR_INCOMPATIBLE_PROTOCOL;
                break;
            case LogicLogId.Error_InvalidNotification:
                strResult = Resources.IDS_ERROR_INVALID_NOTIFICATION;
                break;
            case LogicLogId.Error_JobBusy:
                strResult = Resources.IDS_ERROR_JOB_BUSY;
                break;
            case LogicLogId.Error_JobNotFound:
                strResult = Resources.IDS_ERROR_JOB_NOTFOUND;
                break;
            case LogicLogId.Error_Logon_Failed:
                strResult = Resources.IDS_ERROR_LOGON_FAILED;
                break;
            case LogicLogId.Error_Logoff_Failed:
                strResult = Resources.IDS_ERROR_LOGOFF_FAILED;
                break;
            case LogicLogId.Error_ModifyJob_Failed:
                strResult = Resources.IDS_ERROR_MODIFY_JOB_FAILED;
                break;
            case LogicLogId.Error_NOTREADY:
                strResult = Resources.IDS_ERROR_NOTREADY;
                break;
            case LogicLogId.Error_Operation_Failed:
                strResult = Resources.IDS_ERROR_OPERATION_FAILED;
                break;
            case LogicLogId.Error_Operation_NotLicensed:
                strResult = Resources.IDS_ERROR_OPERATION_NOTLICENSED;
                break;
            case LogicLogId.Error_Operation_NotPermitted:
                strResult = Resources.IDS_ERROR_OPERATION_NOTPERMITTED;
                break;
            case LogicLogId.Error_Operation_Rejected:
                strResult = Resources.IDS_ERROR_OPERATION_REJECTED;
                break;
            case LogicLogId.Error_RemoveJob_Failed:
                strResult = Resources.IDS_ERROR_REMOVE_JOB_FAILED;
                break;
            case LogicLogId.Error_RemoveJobFromList_Failed:
                strResult = Resources.IDS_ERROR_REMOVE_JOBFROMLIST_FAILED;
                break;
            case LogicLogId.Error_SendAcknowledgement_Failed:
                strResult = Resources.IDS_ERROR_SEND_ACKNOWLEDGEMENT_FAILED;
                break;
            case LogicLogId.Error_SendOperatorReply_Failed:
                strResult = Resources.IDS_ERROR_SEND_OPERATORREPLY_FAILED;
                break;
            case LogicLogId.Error_SendNotification_Failed:
                strResult = Resources.IDS_ERROR_SEND_NOTIFICAITON_FAILED;
                break;
            case LogicLogId.Error_Unauthenticate_Failed:
                strResult = Resources.IDS_ERROR_UNAUTHENTICATE_FAILED;
                break;
            case LogicLogId.Error_UpdateDeviceInList_Failed:
                strResult = Resources.IDS_ERROR_UPDATE_DEVICEINLIST_FAILED;
                break;
            case LogicLogId.Error_UpdateJobInList_Failed:
                strResult = Resources.IDS_ERROR_UPDATE_JOBINLIST_FAILED;
                break;
            case LogicLogId.MessageString:
                strResult = Resources.IDS_MSG_STRING;
                break;
            case LogicLogId.SendMessage_AddJob_Failed:
                strResult = Resources.IDS_ERROR_SEND_JOBADDED_FAILED;
                break;
            case LogicLogId.SendMessage_ChangeJob_Failed:
                strResult = Resources.IDS_ERROR_SEND_JOBCHANGED_FAILED;
                break;
            case LogicLogId.SendMessage_ChangeStatus_Failed:
                strResult = Resources.IDS_ERROR_SEND_STATUSCHANGED_FAILED;
                break;
            case LogicLogId.SendMessage_ChangeConfig_Failed:
                strResult = Resources.IDS_ERROR_SEND_CONFIGCHANGED_FAILED;
                break;
            case LogicLogId.SendMessage_ChangeLoaderData_Failed:
                strResult = Resources.IDS_ERROR_SEND_LOADERDATACHANGED_FAILED;
                break;
            case LogicLogId.SendMessage_ChangePermissions_Failed:
                strResult = Resources.IDS_ERROR_SEND_PERMISSIONCHANGED_FAILED;
                break;
            // Shares the generic string resource with MessageString, so its text comes entirely
            // from the event arguments.
            case LogicLogId.MessagePipe_ReceivedCompleted:
                strResult = Resources.IDS_MSG_STRING;
                break;
            case LogicLogId.DebugLogon_CheckPermissions:
                strResult = Resources.IDS_MSG_LOGON_PERMISSION;
                break;
            case LogicLogId.DebugLogon_CheckLicense:
                strResult = Resources.IDS_MSG_LOGON_LICENSE;
                break;
            case LogicLogId.DebugLogon_CheckUser:
                strResult = Resources.IDS_MSG_LOGON_USER;
                break;
            case LogicLogId.FileRead_Message:
                strResult = Resources.IDS_MSG_FILEREAD;
                break;
            case LogicLogId.FileWrite_Message:
                strResult = Resources.IDS_MSG_FILEWRITE;
                break;
            case LogicLogId.ErrorCreateThread_Failed:
                strResult = Resources.IDS_ERROR_CREATE_THREAD_FAILED;
                break;
            case LogicLogId.ErrorNoMemory:
                strResult = Resources.IDS_ERROR_NOMEMORY;
                break;
            case LogicLogId.Information_ConnectedToServerInstance:
                strResult = Resources.IDS_INFO_CONNECTED_TO_PPINSTANCE;
                break;
            case LogicLogId.Information_CreateConnection:
                strResult = Resources.IDS_INFO_CREATE_CONNECTION;
                break;
            case LogicLogId.Information_DisconnectedFromServerInstance:
                strResult = Resources.IDS_INFO_DISCONNECTED_PPINSTANCE;
                break;
            case LogicLogId.Information_DisposeConnection:
                strResult = Resources.IDS_INFO_DISPOSE_CONNECTION;
                break;
            }
            
            return strResult;
        }

        /// <summary>
        /// An unmapped type falls back to File.
        /// </summary>
        internal static PoINT.Tools.Logging.LogType MapLogicLogTypeToLogType(LogicLogType type) {
            PoINT.Tools.Logging.LogType logType = PoINT.Tools.Logging.LogType.File;

            switch ((LogicLogType)type) {
            case LogicLogType.File:
                logType = PoINT.Tools.Logging.LogType.File;
                break;
            case LogicLogType.None:
                logType = PoINT.Tools.Logging.LogType.None;
                break;
            case LogicLogType.Screen:
                logType = PoINT.Tools.Logging.LogType.Screen;
                break;
            }

            return logType;
        }

        /// <summary>
        /// An unmapped level falls back to Normal.
        /// </summary>
        internal static PoINT.Tools.Logging.LogLevel MapLogicLogLevelToLogLevel(LogicLogLevel level) {
            PoINT.Tools.Logging.LogLevel logLevel = PoINT.Tools.Logging.LogLevel.Normal;

            switch ((LogicLogLevel)level) {
            case LogicLogLevel.DebugLog:
                logLevel = PoINT.Tools.Logging.LogLevel.DebugLog;
                break;
            case LogicLogLevel.None:
                logLevel = PoINT.Tools.Logging.LogLevel.None;
                break;
            case LogicLogLevel.Normal:
                logLevel = PoINT.Tools.Logging.LogLevel.Normal;
                break;
            case LogicLogLevel.Test:
                logLevel = PoINT.Tools.Logging.LogLevel.Test;
                break;
            case LogicLogLevel.VerboseLog:
                logLevel = PoINT.Tools.Logging.LogLevel.VerboseLog;
                break;
            }

            return logLevel;
        }
        #endregion
    }
}
