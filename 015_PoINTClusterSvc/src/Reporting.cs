/*
 * Routes the cluster service's log messages to the console, to a global log file under the common
 * application data folder, or to a per-job log file, all through one lazily created Reporting
 * instance. InitGlobalLogging names the global file and writes a header. WriteToGlobalLog and
 * WriteToJobLog set the LogFilePath of the shared resources object under _writeLock, filter by the
 * registry log level in PrintMessage and pass the message to that resources object. Its
 * MessageReceived event lands in ControlServerResources_MessageReceived, which writes to the
 * global writer when the sender's path is empty and otherwise writes through a new writer to the
 * job path. Message text comes from GenerateMessageFromArgument, which resolves message IDs,
 * format arguments and exception details through the resources object, while WriteToConsole skips
 * the level filter and the file routing and prints coloured lines directly.
 */
using System;
using System.IO;

using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Tools.Logging;
using PoINT.Resources;

using PoINT.LogViewer;
using PoINT.ClusterSvc.Core;

using ClusterInterfaces;
using System.Net.Sockets;
using System.Runtime.Remoting;

using LogLevel = PoINT.Tools.Logging.LogLevel;
using LogType = PoINT.Tools.Logging.LogType;
using MessageType = PoINT.Resources.MessageType;


namespace PoINT.ClusterSvc {

	/// <summary>
	/// Holds one shared resources object and one global log writer for the whole process; every
	/// public member is static and reaches both through GetInstance.
	/// </summary>
	internal class Reporting {
		
		/// <summary>
		/// File name that InitGlobalLogging appends to the common application data path to form the
		/// global log path.
		/// </summary>
		private const string LOGFILE_NAME = "ClusterSvc.log";
		/// <summary>
		/// Guards creation of the single instance in GetInstance.
		/// </summary>
		private static object _padLock = new object();
		/// <summary>
		/// Serialises the public write methods, so setting the LogFilePath of the shared resources
		/// object and printing the message happen as one step, and console colour changes from
		/// different threads do not interleave.
		/// </summary>
		private static object _writeLock = new object();
		/// <summary>
		/// Writer for the global log; it gets its file name only in InitGlobalLogging, and the
		/// event handler uses it whenever the sending resources object has an empty LogFilePath.
		/// </summary>
		private ILogFileWriter _globalLogWriter;
		/// <summary>
		/// Shared resources object: it turns message IDs into text, and its LogFilePath acts as the
		/// switch that tells the event handler which log file receives the next messages.
		/// </summary>
		private ICSRES _controlServerResources;
		/// <summary>
		/// Single instance, created on first use by GetInstance; nothing in this class resets it
		/// afterwards.
		/// </summary>
		private static Reporting _reporting;

		/// <summary>
		/// Initialisiert eine neue Instanz von Reporting, welches für die Ausgabe
		/// verantwortlich ist.
		/// </summary>
		private Reporting() {
			// The handler is attached here, before any message is printed, so messages the
			// resources object reports through MessageReceived reach the file writers from the
			// first call on.
			_controlServerResources = new CSRES();
			_controlServerResources.MessageReceived += new MessageEventHandler(ControlServerResources_MessageReceived);

			_globalLogWriter = new LogFileHandler();
		}

		/// <summary>
		/// Eventhandler für das MessageReceived-Event des ControlServerResources.
		/// Sämtliche Meldungen von PrintMessage werden hier abgefangen und in die Logdatei geschrieben.
		/// </summary>
		/// <param name="sender">ControlServerResources</param>
		/// <param name="args">Argumente der MessageReceived-Event</param>
		private void ControlServerResources_MessageReceived(object sender, MessageEventArgs args) {
			// Routing is read from the sender, not from the field, so a sender that is not an
			// ICSRES produces no output at all.
			ICSRES csr = sender as ICSRES;
			try {
				if (csr != null)
				{
					// An empty or null path means the messages belong to the global log;
					// WriteToGlobalLog clears the path before printing for exactly this reason.
					if (string.IsNullOrEmpty(csr.LogFilePath))
					{
						// The global writer is reached through the singleton rather than through
						// this; since the constructor is private and only GetInstance calls it,
						// both refer to the same object.
						Reporting r = GetInstance();
						if (r != null)
						{
							// Each message of the event becomes one entry, in the order given.
							foreach (string m in args.Messages)
							{
								r._globalLogWriter.WriteEntry(m);
							}
						}
					}
					else
					{
						// A new writer is created for every event and pointed at the job path, so
						// job messages never share a writer with the global log and no job writer
						// is kept between events.
						ILogFileWriter logWriter = new LogFileHandler();
						string dirName = Path.GetDirectoryName(csr.LogFilePath);

						// The job path may name a folder that does not exist yet; it is created
						// first so that the entries have somewhere to go.
						if (!Directory.Exists(dirName))
						{
							Directory.CreateDirectory(dirName);
						}

						logWriter.SetFileName(csr.LogFilePath);

						foreach (string m in args.Messages)
						{
							logWriter.WriteEntry(m);
						}
					}
				}
			}
			catch (LogFileException e)
			{
				// The exception object itself fills {0}, so its ToString text is printed.
				Console.WriteLine("Writing a log entry failed! (Error Code: {0})", e);
			}
		}

		/// <summary>
		/// Liefert die einzige und persistente Instanz von Reporting.
		/// </summary>
		/// <returns>Reporting-Instanz</returns>
		private static Reporting GetInstance() {
			// Creation happens under _padLock, so two threads calling at the same moment still end
			// up with one instance.
			lock(_padLock) {
				if (_reporting == null) {
					// Monitor locks are reentrant, so taking _padLock again on the same thread
					// does not block.
					lock(_padLock) {
						_reporting = new Reporting();
					}
				}
			}
			// Read outside the lock; once set, the field is not changed again in this class.
			return _reporting;
		}

		/// <summary>
		/// Liefert die aktuelle Protokollebene aus der Registry.
		/// </summary>
		/// <returns>Protokollebene</returns>
		private static LogLevel GetLogLevelFromRegistry() {
			// If the registry value is missing, Normal is used. Only messages whose level compares
			// less than or equal to this value are written.
			return (LogLevel) RegistryAccess.GetValue("SOFTWARE\\PoINT\\PoINT Publisher\\Control Server", "LogLevel", (int) LogLevel.Normal);
		}

		/// <summary>
		/// Globale Logdatei initialisieren
		/// </summary>
		public static void InitGlobalLogging() {
			// Creating the singleton here also attaches the event handler, so the header written
			// below already has a writer to go to.
			Reporting r = GetInstance();
			if (r != null) {
				// Any failure in this block, such as a folder that cannot be created, is
				// swallowed, so startup continues without a named global log file instead of
				// throwing.
				try {
					// Example: where CommonApplicationData is C:\ProgramData, the final path
					// becomes C:\ProgramData\PoINT\PoINT Publisher\ClusterSvc.log.
					string logPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    logPath = Path.Combine(logPath, "PoINT");
                    logPath = Path.Combine(logPath, "PoINT Publisher");
					// Only the folder is created here; creating the file itself is left to the
					// writer.
					if (!Directory.Exists(logPath)) {
						Directory.CreateDirectory(logPath);
					}
					logPath = Path.Combine(logPath, Reporting.LOGFILE_NAME);
					
					// The file name must be set before the header is written, because the header
					// lines travel through the event handler to this writer whenever the resources
					// object has an empty LogFilePath.
					r._globalLogWriter.SetFileName(logPath);
					// File.Exists chooses the header: a missing file gets the full title block,
					// and an existing file gets the shorter block with the opened-by line
					// appended.
					CreateLogHeader(logPath, !File.Exists(logPath));
				}
				catch {
					//do not throw exception here
				}
			}
		}
		
		/// <summary>
		/// Kopfzeile der Logdatei schreiben.
		/// </summary>
		/// <param name="logPath">Pfad der Logdatei</param>
		/// <param name="bCreateNew">true, wenn die Datei neu erstellt wird, false, wenn die Datei nur geöffnet wird</param>
		private static void CreateLogHeader(string logPath, bool bCreateNew) {
			// Every header line uses LogLevel.Error, so the registry level does not suppress the
			// header. The lines go to whichever log the resources object currently targets.
			Reporting r = GetInstance();
			if (r != null) {
				// A new file's header carries the title, the creator line and the log path. For an
				// existing file, only a separator block with the opened-by line is added, preceded
				// by two blank lines to set it apart from earlier entries.
				if (bCreateNew) { //Create new or open existing file
					PrintMessage(LogType.Info, LogLevel.Error, "############################################################");
                    // Strings such as HeaderLogTitle are message IDs that the resources object
                    // expands with the given arguments; the separator and the empty strings are
                    // passed through PrintMessage as message IDs in the same way.
                    PrintMessage(LogType.Info, LogLevel.Error, "HeaderLogTitle", ProductInfo.ProductName);
					PrintMessage(LogType.Info, LogLevel.Error, "");
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderFileCreatedBy", ProductInfo.ProductName, ProductInfo.ProductVersion);
					PrintMessage(LogType.Info, LogLevel.Error, "");
					// User, computer and operating system are taken from the running process at
					// the moment the header is written.
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderUser", Environment.UserName);
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderComputer", Environment.MachineName);
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderOS", Environment.OSVersion.ToString());
					PrintMessage(LogType.Info, LogLevel.Error, "");
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderLogPath", logPath);
					PrintMessage(LogType.Info, LogLevel.Error, "############################################################");
					PrintMessage(LogType.Info, LogLevel.Error, "");
				}
				else {
					PrintMessage(LogType.Info, LogLevel.Error, "");
					PrintMessage(LogType.Info, LogLevel.Error, ""); //new line
					PrintMessage(LogType.Info, LogLevel.Error, "############################################################");
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderFileOpenedBy", ProductInfo.ProductName, ProductInfo.ProductVersion);
					PrintMessage(LogType.Info, LogLevel.Error, "");
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderUser", Environment.UserName);
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderComputer", Environment.MachineName);
					PrintMessage(LogType.Info, LogLevel.Error, "HeaderOS", Environment.OSVersion.ToString());
					PrintMessage(LogType.Info, LogLevel.Error, "");
					PrintMessage(LogType.Info, LogLevel.Error, "############################################################");
					PrintMessage(LogType.Info, LogLevel.Error, "");
				}
			}
		}

		/// <summary>
		/// Nachrichten über die Ressourcendatei aufnehmen und entsprechend
		/// protokollieren.
		/// </summary>
		/// <param name="logType">Typ des Loges (Info, Error oder Warning)</param>
		/// <param name="logLevel">aktuelle Protokollebene</param>
		/// <param name="messageID">MessageID, welche als Message formatiert werden muss.</param>
		/// <param name="args">Parameter der Message</param>
		private static void PrintMessage(LogType logType, LogLevel logLevel, string messageID, params object[] args) {
			// The registry level is fetched for every message rather than cached in this class.
			if (logLevel <= GetLogLevelFromRegistry()) {
				Reporting r = GetInstance();
				if (r != null) {
					// The logging type is converted to the resources' MessageType; the level only
					// serves the filter above and is not passed on.
					MessageType msgType = MapLogTypeToMessageType(logType);
					// The resources object receives the ID and its arguments; which file is
					// written then depends on its LogFilePath at this moment.
					r._controlServerResources.PrintMessage(msgType, messageID, args);
				}
			}
		}

		/// <summary>
		/// Nachrichten direkt über die Ressource-Dll aufbereiten und in die globale Logdatei schreiben.
		/// </summary>
		/// <param name="args">Argumente der Nachricht</param>
		public static void WriteToGlobalLog(LogMessageEventArgs args) {
			Reporting r = GetInstance();
			// Nothing is written, and no exception is raised, when args is null or the global
			// writer is missing.
			if (r != null && args != null && r._globalLogWriter != null) {
				lock(_writeLock) { //do not allow to other thread access
					// Clearing the path sends the resulting event to the global writer. This has
					// to happen inside the lock, or a concurrent WriteToJobLog could redirect the
					// message into a job file.
					r._controlServerResources.LogFilePath = null;
					// The message text is built as an argument before PrintMessage checks the
					// level, so resource lookups also run for messages the filter then drops.
					PrintMessage(MapLogType(args.LogType), MapLogLevel(args.LogLevel), GenerateMessageFromArgument(args));
				}
			}
		}

		/// <summary>
		/// Nachrichten direkt über die Ressource-Dll aufbereiten und in die jobspezifische Logdatei schreiben.
		/// </summary>
		/// <param name="args">Argumente der Nachricht</param>
		public static void WriteToJobLog(LogMessageEventArgs args) {
			Reporting r = GetInstance();
			// Without a LogFilePath on args nothing is written; messages without a path go through
			// WriteToGlobalLog instead.
			if (r != null && args != null && !string.IsNullOrEmpty(args.LogFilePath)) {
				lock(_writeLock) { //do not allow to other thread access
					// The path stays set on the shared resources object after this call returns,
					// until the next WriteToGlobalLog clears it.
					r._controlServerResources.LogFilePath = args.LogFilePath;
					PrintMessage(MapLogType(args.LogType), MapLogLevel(args.LogLevel), GenerateMessageFromArgument(args));
				}
			}
		}

		/// <summary>
		/// Nachrichten direkt auf die Konsole schreiben.
		/// </summary>
		/// <param name="args">Argumente der Nachricht</param>
		public static void WriteToConsole(LogMessageEventArgs args) {
			// Unlike the file methods, console output has no level filter; the Reporting instance
			// is only needed here for message ID and exception lookups.
			if (args != null) {
				lock(_writeLock) { //do not allow to other thread access
					// The current colour is saved and restored after the line, so console output
					// outside this method keeps its colour.
					ConsoleColor color = Console.ForegroundColor;
					// Messages that carry a job log path are shown in green whatever their type.
					// Other messages get white, yellow or red by type, and a type outside these
					// three keeps the current colour.
					if (!string.IsNullOrEmpty(args.LogFilePath)) {
						Console.ForegroundColor = ConsoleColor.Green; //consumption log
					}
					else {
						switch (args.LogType) {
							case ClusterInterfaces.LogType.Info: Console.ForegroundColor = ConsoleColor.White; break;
							case ClusterInterfaces.LogType.Warning: Console.ForegroundColor = ConsoleColor.Yellow; break;
							case ClusterInterfaces.LogType.Error: Console.ForegroundColor = ConsoleColor.Red; break;
						}
					}
					
					// {0:T} formats the local time with the long time pattern of the current
					// culture, e.g. " * 14:05:09 - Job finished" under a 24-hour culture.
					Console.WriteLine(" * {0:T} - {1}", DateTime.Now, GenerateMessageFromArgument(args));
                    Console.ForegroundColor = color;
				}
			}
		}

		/// <summary>
		/// Nachricht anhand der Argumente generieren.
		/// </summary>
		/// <param name="args">LogMessageEventArgs</param>
		/// <returns>formatierte Nachricht</returns>
		private static string GenerateMessageFromArgument(LogMessageEventArgs args) {
			// Stays null only for null args; each public caller checks args before calling.
			string message = null;
			if (args != null) {
				// A message ID takes precedence: Message is then ignored, and Arguments fill the
				// resource text instead.
				if (args.MessageID != LogMessageID.Empty) {
					message = MapMessageIDToMessage(args);
				}
				else if (args.Arguments != null && args.Arguments.Length > 0) {
					// Example: Message "Copied {0} of {1}" with Arguments [3, 5] gives "Copied 3
					// of 5"; a placeholder without a matching argument makes string.Format throw a
					// FormatException.
					message = string.Format(args.Message, args.Arguments);
				}
				else {
					// Without arguments the text is used as is, so any braces in it are not
					// interpreted.
					message = args.Message;
				}

				// An exception is appended to whatever text was built above; the two are joined
				// through the MSGID_STRINGCAT resource with the text from GetExceptionText.
				if (args.Exception != null) {
					Reporting r = GetInstance();
					if (r != null) {
						message = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", message, GetExceptionText(args.Exception));
					}
				}
			}
			return message;
		}

		/// <summary>
		/// Mappt die Protokollebene auf den PoINT spezifischen Enumwert.
		/// </summary>
		/// <param name="logLevel">C#-Protokollebene</param>
		/// <returns>PoINT-Protokollebene</returns>
		private static LogLevel MapLogLevel(ClusterInterfaces.LogLevel logLevel) {
			// Any value not listed below maps to Normal.
			LogLevel logLevel2 = LogLevel.Normal;
			switch (logLevel) {
				case ClusterInterfaces.LogLevel.Full: logLevel2 = LogLevel.Full; break;
				case ClusterInterfaces.LogLevel.Error: logLevel2 = LogLevel.Error; break;
				case ClusterInterfaces.LogLevel.Normal: logLevel2 = LogLevel.Normal; break;
				case ClusterInterfaces.LogLevel.Trace: logLevel2 = LogLevel.Trace; break;
				case ClusterInterfaces.LogLevel.Debug: logLevel2 = LogLevel.Debug; break;
			}
			return logLevel2;
		}

		/// <summary>
		/// Mappt den Loggingtyp auf den PoINT spezifischen Enumwert.
		/// </summary>
		/// <param name="logType">C#-Logtyp</param>
		/// <returns>PoINT-Logtyp</returns>
		private static LogType MapLogType(ClusterInterfaces.LogType logType) {
			// An unlisted value becomes Error here, while MapLogTypeToMessageType falls back to
			// Info.
			LogType logType2 = LogType.Error;
			switch (logType) {
				case ClusterInterfaces.LogType.Info: logType2 = LogType.Info; break;
				case ClusterInterfaces.LogType.Warning: logType2 = LogType.Warning; break;
				case ClusterInterfaces.LogType.Error: logType2 = LogType.Error; break;
			}
			return logType2;
		}

        /// <summary>
		/// Mappt den Loggingtyp auf den Message spezifischen Enumwert.
		/// </summary>
		/// <param name="logType">Loggingtyp</param>
		/// <returns>Message</returns>
		private static MessageType MapLogTypeToMessageType(LogType logType)
        {
            // Unlisted values fall back to Info.
            MessageType messageType = MessageType.Info;
            switch (logType)
            {
                case LogType.Error: messageType = MessageType.Error; break;
                case LogType.Info: messageType = MessageType.Info; break;
                case LogType.Warning: messageType = MessageType.Warning; break;
            }
            return messageType;
        }

        /// <summary>
		/// Mappt den Message spezifischen Enumwert auf den Loggingtyp.
		/// </summary>
		/// <param name="messageType">Message</param>
		/// <returns>Loggingtyp</returns>
		private LogType MapMessageTypeToLogType(MessageType messageType)
        {
            // MessageType.Panic is reported as Error. Any other unlisted value becomes Info.
            LogType logType = LogType.Info;
            switch (messageType)
            {
                case MessageType.Error: logType = LogType.Error; break;
                case MessageType.Info: logType = LogType.Info; break;
                case MessageType.Panic: logType = LogType.Error; break;
                case MessageType.Warning: logType = LogType.Warning; break;
            }
            return logType;
        }

        /// <summary>
        /// Erzeugt anhand der MessageID die Nachricht welche geloggt werden soll.
        /// </summary>
        /// <param name="args">[in] Informationen für die Message.</param>
        /// <returns>LogMessage</returns>
        private static string MapMessageIDToMessage(LogMessageEventArgs args) {
            // An ID without a case below leaves the result empty rather than raising an error, and
            // so does a missing instance or null args.
            string message = string.Empty;
            Reporting r = GetInstance();
            if (r != null && args != null) {
                // Most IDs load the resource entry whose key is spelled like the enum member,
                // passing args.Arguments for its placeholders; a few IDs instead join two entries
                // through MSGID_STRINGCAT.
                switch (args.MessageID) {
					// Not reached from GenerateMessageFromArgument, which calls here only for IDs
					// other than Empty.
					case LogMessageID.Empty: message = string.Empty; break;
                    case LogMessageID.StartFileTransferToLBServer: message = r._controlServerResources.LoadMessage("StartFileTransferToLBServer", args.Arguments); break;
                    case LogMessageID.ErrorFileTransferFailed: message = r._controlServerResources.LoadMessage("ErrorFileTransferFailed", args.Arguments); break;
					case LogMessageID.ErrorFileTransferFailedToProductionUnit: message = r._controlServerResources.LoadMessage("ErrorFileTransferFailedToProductionUnit", args.Arguments); break;
					case LogMessageID.ErrorFileTransferFailedToClusterServer: message = r._controlServerResources.LoadMessage("ErrorFileTransferFailedToClusterServer", args.Arguments); break;
                    case LogMessageID.FileTransferSucceeded: message = r._controlServerResources.LoadMessage("FileTransferSucceeded", args.Arguments); break;
                    case LogMessageID.ErrorRemoveJobFailed: message = r._controlServerResources.LoadMessage("ErrorRemoveJobFailed", args.Arguments); break;
                    case LogMessageID.ErrorDeleteTempPathFailed: message = r._controlServerResources.LoadMessage("ErrorDeleteTempPathFailed", args.Arguments); break;
                    case LogMessageID.RebalancingSucceeded: message = r._controlServerResources.LoadMessage("RebalancingSucceeded", args.Arguments); break;
                    case LogMessageID.ErrorModifyJobFailed: message = r._controlServerResources.LoadMessage("ErrorModifyJobFailed", args.Arguments); break;
                    case LogMessageID.ErrorRebalancingFailed: message = r._controlServerResources.LoadMessage("ErrorRebalancingFailed", args.Arguments); break;
                    case LogMessageID.ErrorProductionUnitConnectionLost: message = r._controlServerResources.LoadMessage("ErrorProductionUnitConnectionLost", args.Arguments); break;
                    case LogMessageID.ErrorConnectToProductionUnitFailed: message = r._controlServerResources.LoadMessage("ErrorConnectToProductionUnitFailed", args.Arguments); break;
                    case LogMessageID.NumberOfCopiesChanged: message = r._controlServerResources.LoadMessage("NumberOfCopiesChanged", args.Arguments); break;
                    case LogMessageID.JobFinished: message = r._controlServerResources.LoadMessage("JobFinished", args.Arguments); break;
                    case LogMessageID.NumberOfProducedMedia: message = r._controlServerResources.LoadMessage("NumberOfProducedMedia", args.Arguments); break;
                    case LogMessageID.AssignJobSucceeded: message = r._controlServerResources.LoadMessage("AssignJobSucceeded", args.Arguments); break;
                    case LogMessageID.ErrorAssignJobFailed: message = r._controlServerResources.LoadMessage("ErrorAssignJobFailed", args.Arguments); break;
                    case LogMessageID.ErrorAssignJobFailedEx: message = r._controlServerResources.LoadMessage("ErrorAssignJobFailedEx", args.Arguments); break;
                    case LogMessageID.FailoverSucceeded: message = r._controlServerResources.LoadMessage("FailoverSucceeded", args.Arguments); break;
                    case LogMessageID.FailoverSucceededEx: message = r._controlServerResources.LoadMessage("FailoverSucceededEx", args.Arguments); break;
                    case LogMessageID.ErrorFailoverFailed: message = r._controlServerResources.LoadMessage("ErrorFailoverFailed", args.Arguments); break;
                    case LogMessageID.ErrorFailoverFailedEx: message = r._controlServerResources.LoadMessage("ErrorFailoverFailedEx", args.Arguments); break;
                    case LogMessageID.ErrorDeleteTemporaryImageFailed: message = r._controlServerResources.LoadMessage("ErrorDeleteTemporaryImageFailed", args.Arguments); break;
                    case LogMessageID.ErrorTransferLocalFileFailed: message = r._controlServerResources.LoadMessage("ErrorTransferLocalFileFailed", args.Arguments); break;
					case LogMessageID.ErrorAssignLBJobFailed: message = r._controlServerResources.LoadMessage("ErrorAssignLBJobFailed", args.Arguments); break;
                    case LogMessageID.AssignLBJobSucceeded: message = r._controlServerResources.LoadMessage("AssignLBJobSucceeded", args.Arguments); break;
				    case LogMessageID.AssigningJobToUnit: message = r._controlServerResources.LoadMessage("AssigningJobToUnit", args.Arguments); break;
                    case LogMessageID.ErrorStartJobFailed: message = r._controlServerResources.LoadMessage("ErrorStartJobFailed", args.Arguments); break;
                    case LogMessageID.ErrorWriteListToConfigFileFailed: message = r._controlServerResources.LoadMessage("ErrorWriteListToConfigFileFailed", args.Arguments); break;
                    case LogMessageID.ErrorLoadListFromConfigFileFailed: message = r._controlServerResources.LoadMessage("ErrorLoadListFromConfigFileFailed", args.Arguments); break;
                    case LogMessageID.ErrorCreateLBJobFailed: message = r._controlServerResources.LoadMessage("ErrorCreateLBJobFailed", args.Arguments); break;
                    case LogMessageID.TransmittingJobSucceeded: message = r._controlServerResources.LoadMessage("TransmittingJobSucceeded", args.Arguments); break;
                    case LogMessageID.JobSplitted: message = r._controlServerResources.LoadMessage("JobSplitted", args.Arguments); break;
                    case LogMessageID.AssignedPartJob: message = r._controlServerResources.LoadMessage("AssignedPartJob", args.Arguments); break;
                    case LogMessageID.AssignedJob: message = r._controlServerResources.LoadMessage("AssignedJob", args.Arguments); break;
                    case LogMessageID.RestartingJob: message = r._controlServerResources.LoadMessage("RestartingJob", args.Arguments); break;
                    case LogMessageID.RestartJobSucceeded: message = r._controlServerResources.LoadMessage("RestartJobSucceeded", args.Arguments); break;
                    case LogMessageID.RestartJobFailed: message = r._controlServerResources.LoadMessage("RestartJobFailed", args.Arguments); break;
                    case LogMessageID.InitializingFailover: message = r._controlServerResources.LoadMessage("InitializingFailover", args.Arguments); break;
                    case LogMessageID.ErrorAbortFailover: message = r._controlServerResources.LoadMessage("ErrorAbortFailover", args.Arguments); break;
                    case LogMessageID.EstimatedExecutionTime: message = r._controlServerResources.LoadMessage("EstimatedExecutionTime", args.Arguments); break;
                    case LogMessageID.JobProgress: message = r._controlServerResources.LoadMessage("JobProgress", args.Arguments); break;
                    case LogMessageID.ErrorLoadConfigFile: message = r._controlServerResources.LoadMessage("ErrorLoadConfigFile", args.Arguments); break;
                    case LogMessageID.ErrorSafeConfigFile: message = r._controlServerResources.LoadMessage("ErrorSafeConfigFile", args.Arguments); break;
                    case LogMessageID.ErrorSendNotification: message = r._controlServerResources.LoadMessage("ErrorSendNotification", args.Arguments); break;
                    // Composite message: the ErrorGetConnection text, filled with the arguments,
                    // is joined with the fixed ErrorNoLicense reason, which is loaded without
                    // arguments.
                    case LogMessageID.ErrorGetConnectionNoLicense: message = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", r._controlServerResources.LoadMessage("ErrorGetConnection", args.Arguments), r._controlServerResources.LoadMessage("ErrorNoLicense")); break;
				    case LogMessageID.CreatingConnection: message = r._controlServerResources.LoadMessage("CreatingConnection", args.Arguments); break;
				    // Same composite pattern as above, with ErrorNoPermission as the fixed reason.
				    case LogMessageID.ErrorGetConnectionNoPermission: message = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", r._controlServerResources.LoadMessage("ErrorGetConnection", args.Arguments), r._controlServerResources.LoadMessage("ErrorNoPermission")); break;
				    case LogMessageID.RestoringConnection: message = r._controlServerResources.LoadMessage("RestoringConnection", args.Arguments); break;
				    // Same composite pattern, with ErrorBadIdentity as the fixed reason.
				    case LogMessageID.ErrorGetConnectionBadIdentity: message = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", r._controlServerResources.LoadMessage("ErrorGetConnection", args.Arguments), r._controlServerResources.LoadMessage("ErrorBadIdentity")); break;
				    case LogMessageID.RemovingConnection: message = r._controlServerResources.LoadMessage("RemovingConnection", args.Arguments); break;
                    case LogMessageID.NetworkInterfaceCreated: message = r._controlServerResources.LoadMessage("NetworkInterfaceCreated", args.Arguments); break;
				    case LogMessageID.ConnectedToCommSvc: message = r._controlServerResources.LoadMessage("ConnectedToCommSvc", args.Arguments); break;
                    case LogMessageID.ErrorGetLicense: message = r._controlServerResources.LoadMessage("ErrorGetLicense", args.Arguments); break;
				    case LogMessageID.ConnectionToCommSvcClosed: message = r._controlServerResources.LoadMessage("ConnectionToCommSvcClosed", args.Arguments); break;
                    case LogMessageID.NotificationFromProductionUnitReceived: message = r._controlServerResources.LoadMessage("NotificationFromProductionUnitReceived", args.Arguments); break;
                    case LogMessageID.NotificationFromLBUnitReceived: message = r._controlServerResources.LoadMessage("NotificationFromLBUnitReceived", args.Arguments); break;
				    case LogMessageID.ErrorAddJobNoPermission: message = r._controlServerResources.LoadMessage("ErrorAddJobNoPermission", args.Arguments); break;
                    case LogMessageID.AddJobToLBUnit: message = r._controlServerResources.LoadMessage("AddJobToLBUnit", args.Arguments); break;
                    case LogMessageID.AddJobToProductionUnit: message = r._controlServerResources.LoadMessage("AddJobToProductionUnit", args.Arguments); break;
				    case LogMessageID.ErrorModifyJobNoPermission: message = r._controlServerResources.LoadMessage("ErrorModifyJobNoPermission", args.Arguments); break;
                    case LogMessageID.ModifyJobToLBUnit: message = r._controlServerResources.LoadMessage("ModifyJobToLBUnit", args.Arguments); break;
                    case LogMessageID.ModifyJobToProductionUnit: message = r._controlServerResources.LoadMessage("ModifyJobToProductionUnit", args.Arguments); break;
				    case LogMessageID.ErrorDeleteJobNoPermission: message = r._controlServerResources.LoadMessage("ErrorDeleteJobNoPermission", args.Arguments); break;
                    case LogMessageID.DeleteJobToLBUnit: message = r._controlServerResources.LoadMessage("DeleteJobToLBUnit", args.Arguments); break;
                    case LogMessageID.DeleteJobToProductionUnit: message = r._controlServerResources.LoadMessage("DeleteJobToProductionUnit", args.Arguments); break;
				    case LogMessageID.ErrorStartJobNoPermission: message = r._controlServerResources.LoadMessage("ErrorStartJobNoPermission", args.Arguments); break;
                    case LogMessageID.ErrorStopJobNoPermission: message = r._controlServerResources.LoadMessage("ErrorStopJobNoPermission", args.Arguments); break;
                    case LogMessageID.SetStatusToLBUnit: message = r._controlServerResources.LoadMessage("SetStatusToLBUnit", args.Arguments); break;
                    case LogMessageID.SetStatusToProductionUnit: message = r._controlServerResources.LoadMessage("SetStatusToProductionUnit", args.Arguments); break;
                    case LogMessageID.LockJobToLBUnit: message = r._controlServerResources.LoadMessage("LockJobToLBUnit", args.Arguments); break;
                    case LogMessageID.LockJobToProductionUnit: message = r._controlServerResources.LoadMessage("LockJobToProductionUnit", args.Arguments); break;
                    case LogMessageID.UnlockJobToLBUnit: message = r._controlServerResources.LoadMessage("UnlockJobToLBUnit", args.Arguments); break;
                    case LogMessageID.UnlockJobToProductionUnit: message = r._controlServerResources.LoadMessage("UnlockJobToProductionUnit", args.Arguments); break;
                    case LogMessageID.SendOIReplyToLBUnit: message = r._controlServerResources.LoadMessage("SendOIReplyToLBUnit", args.Arguments); break;
                    case LogMessageID.SendOIReplyToProductionUnit: message = r._controlServerResources.LoadMessage("SendOIReplyToProductionUnit", args.Arguments); break;
				    case LogMessageID.ErrorGetIPFromCallContext: message = r._controlServerResources.LoadMessage("ErrorGetIPFromCallContext", args.Arguments); break;
				    // Composite as well: the ErrorGetIPFromCallContext text with the arguments,
				    // joined with the fixed ErrorBadIPAddress reason.
				    case LogMessageID.ErrorGetIPFromCallContextJobbed: message = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", r._controlServerResources.LoadMessage("ErrorGetIPFromCallContext", args.Arguments), r._controlServerResources.LoadMessage("ErrorBadIPAddress")); break;
                    case LogMessageID.ErrorResolveIPAddressFailed: message = r._controlServerResources.LoadMessage("ErrorResolveIPAddressFailed", args.Arguments); break;
                    case LogMessageID.ErrorResolveIdentityFailed: message = r._controlServerResources.LoadMessage("ErrorResolveIdentityFailed", args.Arguments); break;
                    case LogMessageID.ErrorReleaseClusterMemberFailed: message = r._controlServerResources.LoadMessage("ErrorReleaseClusterMemberFailed", args.Arguments); break;
                    case LogMessageID.ErrorAssignClusterMemberFailed: message = r._controlServerResources.LoadMessage("ErrorAssignClusterMemberFailed", args.Arguments); break;
                    case LogMessageID.UpdatingLease: message = r._controlServerResources.LoadMessage("UpdatingLease", args.Arguments); break;
				    case LogMessageID.ErrorGetProductionUnit: message = r._controlServerResources.LoadMessage("ErrorGetProductionUnit", args.Arguments); break;
                    case LogMessageID.GettingConnectionFromCommSvc: message = r._controlServerResources.LoadMessage("GettingConnectionFromCommSvc", args.Arguments); break;
                    case LogMessageID.GettingConnectionFromCommSvcFailed: message = r._controlServerResources.LoadMessage("GettingConnectionFromCommSvcFailed", args.Arguments); break;
                    case LogMessageID.RemovingConnectionFromCommSvc: message = r._controlServerResources.LoadMessage("RemovingConnectionFromCommSvc", args.Arguments); break;
	                case LogMessageID.SettingInitialNumberOfLicenses: message = r._controlServerResources.LoadMessage("SettingInitialNumberOfLicenses", args.Arguments); break;
                    case LogMessageID.ReclaimingLicense: message = r._controlServerResources.LoadMessage("ReclaimingLicense", args.Arguments); break;
                    case LogMessageID.ClaimingLicense: message = r._controlServerResources.LoadMessage("ClaimingLicense", args.Arguments); break;
                    case LogMessageID.ReleasingLicense: message = r._controlServerResources.LoadMessage("ReleasingLicense", args.Arguments); break;
				    case LogMessageID.UpdatingLicense: message = r._controlServerResources.LoadMessage("UpdatingLicense", args.Arguments); break;
                    case LogMessageID.SettingNumberOfLicenses: message = r._controlServerResources.LoadMessage("SettingNumberOfLicenses", args.Arguments); break;
				    case LogMessageID.JobParameters: message = r._controlServerResources.LoadMessage("JobParameters", args.Arguments); break;
                }
            }
			return message;
		}

		/// <summary>
		/// Erstellt den Fehlertext anhand der Exception.
		/// </summary>
		/// <param name="e">Exception</param>
		/// <returns>Fehlertext</returns>
		private static string GetExceptionText(Exception e) {
			// Stays empty for a null exception or a missing instance.
			string exceptionText = string.Empty;
			Reporting r = GetInstance();
			if (r != null && e != null) {
				#region PublisherException
				// The type checks compare exact types, so a subclass of PublisherException,
				// SocketException or RemotingException matches none of them and falls through to
				// its Message text.
				if (e.GetType() == typeof(PublisherException)) {
					PublisherException pde = e as PublisherException;
					// Each listed ErrorCode maps to one resource text; only AccessDenied fills in
					// a value, the ComputerName stored on the exception.
					switch (pde.ErrorCode) {
						// NotSet and Processing add no reason text. An ErrorCode not
						// listed also leaves the text empty.
						case ErrorCodes.NotSet: exceptionText = string.Empty; break;
						case ErrorCodes.Processing: exceptionText = string.Empty; break;
						case ErrorCodes.Rejected: exceptionText = r._controlServerResources.LoadMessage("ErrorOperationRejected"); break;
						case ErrorCodes.Terminating: exceptionText = r._controlServerResources.LoadMessage("ErrorTeminating"); break;
						case ErrorCodes.NotReady: exceptionText = r._controlServerResources.LoadMessage("ErrorNotReady"); break;
						case ErrorCodes.Failure: exceptionText = r._controlServerResources.LoadMessage("ErrorFailure"); break;
						case ErrorCodes.NoPermission: exceptionText = r._controlServerResources.LoadMessage("ErrorNoPermission"); break;
						case ErrorCodes.NoLicense: exceptionText = r._controlServerResources.LoadMessage("ErrorNoLicense"); break;
						case ErrorCodes.IncompatibleProtocol: exceptionText = r._controlServerResources.LoadMessage("ErrorIncompatibleProtocol"); break;
						case ErrorCodes.MediaModeError: exceptionText = r._controlServerResources.LoadMessage("ErrorBadMediaMode"); break;
						case ErrorCodes.JobBusy: exceptionText = r._controlServerResources.LoadMessage("ErrorJobBusy"); break;
						case ErrorCodes.NoSuitableServer: exceptionText = r._controlServerResources.LoadMessage("ErrorNoSuitableServer"); break;
						case ErrorCodes.FileTransferFailed: exceptionText = r._controlServerResources.LoadMessage("ErrorFileTransferFailed"); break;
						case ErrorCodes.AccessDenied: exceptionText = r._controlServerResources.LoadMessage("ErrorAccessDenies", pde.ComputerName); break;
					}
				}
				#endregion	

				#region SocketException
				else if (e.GetType() == typeof(SocketException)) {
					SocketException se = e as SocketException;
					// For a refused connection, the ID string itself becomes the text, without a
					// resource lookup.
					if (se.SocketErrorCode == SocketError.ConnectionRefused) {
						exceptionText = "ErrorConnectionRefused";
					}
					else {
						// Other socket errors join ErrorConnectionLost with the error name; for
						// example, SocketError.TimedOut produces "(Socket Error: TimedOut)" as the
						// second part.
						exceptionText = r._controlServerResources.LoadMessage("MSGID_STRINGCAT", "ErrorConnectionLost", string.Format("(Socket Error: {0})", se.SocketErrorCode));
					}
				}
				#endregion		
		
				#region Error Remoting Connection
				else if (e.GetType() == typeof(RemotingException)) {
					// Remoting failures are reported with the ID string itself, without a resource
					// lookup.
					exceptionText = "ErrorConnectionLost";
				}
				#endregion

				else {
					// Any other exception contributes its own Message text unchanged.
					exceptionText = e.Message;
				}
			}
			return exceptionText;
		}
	}
}
