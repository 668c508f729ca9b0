/*
 * Turns copy-job events from the disc reader into localized log lines and routes them either to
 * one shared application log file or to a separate log file per disc. Every public entry point
 * picks a message id and log type, then funnels through WriteLogEntryById, which hands the text to
 * csres; csres's MessageReceived event calls the private handler, which writes each received line
 * to the main file or to the per-disc handler chosen by the writeNextEntryToDiscLog and
 * discLogIndex fields. WriteToDiscLog sets those two fields around a single WriteLogEntryById call
 * and resets them afterwards, so disc routing works only if the event fires during that call.
 * Per-disc files are registered only when a DiscInProgress copy status arrives, keyed by disc
 * number minus StartSequenceNumber, and public writes lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PoINT.LogViewer;
using Publisher.DiscReader;
using PoINT.Resources;
using MessageType = PoINT.Resources.MessageType;
using System.IO;

namespace DiscReader
{
    /// <summary>
    /// All public write methods take lock(this); because Monitor locks are reentrant, the nested
    /// calls from WriteLogEntry into WriteToDiscLog and WriteLogEntryById on the same thread do not
    /// deadlock.
    /// </summary>
    internal class LogHandler
    {
        /// <summary>
        /// Handler for the shared application log; it receives every line unless
        /// writeNextEntryToDiscLog is true when the message event fires.
        /// </summary>
        private LogFileHandler logFile;
        /// <summary>
        /// Per-disc log handlers keyed by DiscNumber - StartSequenceNumber, so with
        /// StartSequenceNumber 1 the first disc (number 1) is key 0. Entries are added only in the
        /// DiscInProgress branch and are never removed except by Cleanup.
        /// </summary>
        private Dictionary<int, LogFileHandler> discLogFiles;
        
        /// <summary>
        /// Routing switch read by the MessageReceived handler; true only inside WriteToDiscLog,
        /// between setting it and resetting it after one WriteLogEntryById call.
        /// </summary>
        private bool writeNextEntryToDiscLog;
        /// <summary>
        /// Key into discLogFiles used by the handler while writeNextEntryToDiscLog is true;
        /// WriteToDiscLog resets it to 0 afterwards.
        /// </summary>
        private int discLogIndex;
        
        /// <summary>
        /// Message source used both to load localized strings by id (LoadMessage) and to print them
        /// (PrintMessage), which raises the MessageReceived event handled below.
        /// </summary>
        private CSRES csres;

        /// <summary>
        /// Holds the log directory while the constructor builds it, then the full path of the main
        /// log file for the lifetime of the instance.
        /// </summary>
        private string logPath;

        private string targetSubDirNameSpec;
        private string jobName;

        /// <summary>
        /// Offset subtracted from a disc number to get its discLogFiles key; the same value must be
        /// in effect when a disc's DiscInProgress arrives and when later lines for that disc are
        /// written, or the key will not match.
        /// </summary>
        private uint startSequenceNumber;
      
        #region Initialization / Reset methods
        /// <summary>
        /// Builds the main log path under the roaming application data folder, wires csres to the
        /// file writer and writes the session header. The order matters: the event subscription
        /// must exist before InitLogFile, or the header lines would not reach the file.
        /// </summary>
        public LogHandler()
        {
            logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            logPath = Path.Combine(logPath, "Contoso");
            logPath = Path.Combine(logPath, "Contoso Publisher");
            logPath = Path.Combine(logPath, "LogFiles");

            // A failure to create the directory is only shown to the user in a message box;
            // construction continues with the same path, so later file writes may fail and end up
            // in the handler's console catch.
            try
            {
                // Try to create directory!
                Directory.CreateDirectory(logPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // From here logPath is the file path, not the directory; LogPath and the header's
            // LogHeaderPath line report this full file path.
            logPath = Path.Combine(logPath, "DiscReader.log");
            logFile = new LogFileHandler();
            logFile.SetFileName(logPath);

            csres = new CSRES();
            // Every printed message reaches the log files only through this subscription to the
            // private WriteLogEntry handler.
            csres.MessageReceived += new MessageEventHandler(WriteLogEntry);
            // The header is written before discLogFiles is created; this works because
            // writeNextEntryToDiscLog is still false by default, so the handler sends every line
            // to logFile and never touches the dictionary.
            InitLogFile(File.Exists(logPath));
            
            discLogFiles = new Dictionary<int, LogFileHandler>();

            writeNextEntryToDiscLog = false;
            discLogIndex = 0;

            // With the default of 1, disc number 1 maps to key 0 in discLogFiles.
            startSequenceNumber = 1;
        }

        /// <summary>
        /// Cleanup resurces. Must only be called if this instance is not used anymore!
        /// </summary>
        /// <remarks>
        /// This class uses lazy resource cleanup. There is no need to call this method if the instance must live until the process ends.
        /// If this class is instantiated within a process that will run for a long time you MUST call this
        /// method when you don't need this class anymore.
        /// </remarks>
        public void Cleanup()
        {
            // Only drops the per-disc handlers from the dictionary; the main log handler and the
            // csres event subscription stay in place. After this, any disc-log write for an
            // earlier disc finds no key, and the handler catches the resulting exception and
            // prints it to the console.
            if (discLogFiles != null)
            {
                discLogFiles.Clear();
            }
        }
        
        /// <summary>
        /// Initialize the log file
        /// </summary>
        /// <param name="fileExists">Does the log file already exist?</param>
        public void InitLogFile(bool fileExists)
        {
            // Locking keeps the header block contiguous against concurrent writers.
            lock (this)
            {
                // A new file gets the full header with a creation line and the log path; an
                // existing file gets a shorter separator block with an open line and no path, so
                // each program start is visible in an appended log.
                if (fileExists == false)
                {
                    // New log file; write header
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", "########################################################################");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderTitle", Application.ProductName);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                    // The message id receives three format arguments: product name, product
                    // version and an empty third value.
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderCreateVersion", Application.ProductName, Application.ProductVersion, "");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderUser", Environment.UserName);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderComputer", Environment.MachineName);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderOS", Environment.OSVersion.VersionString);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderPath", logPath);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", "########################################################################");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                }
                else
                {
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", "########################################################################");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderOpenVersion", Application.ProductName, Application.ProductVersion, "");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderUser", Environment.UserName);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderComputer", Environment.MachineName);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "LogHeaderOS", Environment.OSVersion.VersionString);
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", "########################################################################");
                    WriteLogEntryById(LogType.Info, LogLevel.Error, "MSGID_STRING", string.Empty);
                }
            }
        }

        /// <summary>
        /// Full path of the main log file, including the file name set in the constructor.
        /// </summary>
        public string LogPath
        {
            get { return logPath; }
        }

        public string TargetSubDirNameSpec
        {
            get { return targetSubDirNameSpec; }
            set { targetSubDirNameSpec = value; }
        }

        /// <summary>
        /// Must be set to a non-null string before any DiscBad, DiscGood or DiscInProgress copy
        /// status is logged, because those branches read JobName.Length; an empty string selects
        /// the message variants without the job name.
        /// </summary>
        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        /// <summary>
        /// Set this before the first disc starts and leave it unchanged while discs are being
        /// logged, since both DiscInProgress and WriteToDiscLog derive the disc log key from it.
        /// </summary>
        public uint StartSequenceNumber
        {
            get { return startSequenceNumber; }
            set { startSequenceNumber = value; }
        }
        #endregion

        #region Make paths readable
        /// <summary>
        /// Strips the extended-length prefix for display only. Examples: "\\?\C:\data\a.txt"
        /// becomes "C:\data\a.txt"; "\\?\UNC\srv\share\a" becomes "\\srv\share\a"; any other path
        /// is returned unchanged. The path must not be null.
        /// </summary>
        private string MakeNicePath(string path)
        {
            if (path.StartsWith(@"\\?\"))
            {
                if (path.StartsWith(@"\\?\UNC", true, null))
                {
                    // "\\?\UNC" is 7 characters, so Substring(7) of "\\?\UNC\srv\share" gives
                    // "\srv\share", and one more backslash restores "\\srv\share".
                    return @"\" + path.Substring(7); // Leave the double leading backslash from "\\?\UNC\"
                }
                else
                {
                    // Drops only the 4-character "\\?\" prefix, e.g. "\\?\D:\out" becomes
                    // "D:\out".
                    return path.Substring(4);
                }
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Derives a disc log file name next to the destination: for a data copy the destination
        /// folder itself plus ".log", otherwise the parent folder of the image file plus ".log".
        /// Called both when the handler is registered and when the log file name message is built,
        /// so both give the same path.
        /// </summary>
        private string MakeDiscLogFilePath(CopyStatusEventArgs args)
        {
            string discLogPath = args.DestinationPath;

            // Make sure there is no trailing backslash if this is a disc tree (trailing backslash leads to an exception)
            if (args.DestinationPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Because the separator is the last character, Remove from its index cuts only
                // that character, e.g. "D:\out\Disc1\" becomes "D:\out\Disc1".
                discLogPath = args.DestinationPath.Remove(args.DestinationPath.LastIndexOf(Path.DirectorySeparatorChar));
            }

            // Remove internal path specification from disc image file path because this would lead to a different disc log path for every disc image
            if (args.CopyMode != CopyMode.Data)
            {
                // Cuts the last path component, e.g. "D:\out\Disc1\image.iso" becomes
                // "D:\out\Disc1". If the path contains no separator, LastIndexOf returns -1 and
                // Remove throws ArgumentOutOfRangeException.
                discLogPath = discLogPath.Remove(discLogPath.LastIndexOf(Path.DirectorySeparatorChar));
            }

            // Example results: data copy "D:\out\Disc1\" gives "D:\out\Disc1.log"; image copy
            // "D:\out\Disc1\image.iso" also gives "D:\out\Disc1.log".
            discLogPath += ".log";

            return discLogPath;
        }
        #endregion

        #region Integration with publisher and DRRes
        /// <summary>
        /// Write a log entry for the copy finish status
        /// </summary>
        /// <param name="copyFinishMode">Copy finish mode</param>
        /// <param name="errorCode">Error code</param>
        /// <param name="statistics">Copy process statistics</param>
        public void WriteLogEntry(CopyFinishMode copyFinishMode, ErrorCode errorCode, IStatistics statistics)
        {
            // Writes the job-end summary to the main log only; statistics must not be null because
            // every counter line dereferences it.
            lock (this)
            {
                // translate the copy finish mode into the correct log type
                LogType logType = GetLogTypeFromFinishMode(copyFinishMode);
                // The finish line and the whole statistics block use the Normal level regardless
                // of the outcome; only the log type varies with the finish mode.
                LogLevel level = LogLevel.Normal;

                // translate the copy finish mode into the log message
                string logMessage = string.Empty;
                // For a finish mode outside the mapped cases the message stays empty, and an empty
                // line is still printed.
                logMessage = MapCopyFinishModeToLogMessage(copyFinishMode);

                // check for errors
                if (errorCode != ErrorCode.NoError)
                    logMessage = csres.LoadMessage("MSGID_STRINGCAT", logMessage, MapErrorCodeToLogMessage(errorCode));

                WriteLogEntryById(logType, level, "MSGID_STRING", logMessage);

                // print statistics
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", string.Empty);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*******************************************");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticTitle");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumDiscs", statistics.NumberOfMedia);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumDiscsBad", statistics.NumberOfBadDiscs);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumFileGood", statistics.NumberOfGoodFiles);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumFileBad", statistics.NumberOfBadFiles);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumDirGood", statistics.NumberOfGoodDirs);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumDirBad", statistics.NumberOfBadDirs);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumTrackGood", statistics.NumberOfGoodTracks);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "LogStatisticNumTrackBad", statistics.NumberOfBadTracks);
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*");
                WriteLogEntryById(LogType.Info, LogLevel.Normal, "MSGID_STRING", "*******************************************");
            }
        }

        /// <summary>
        /// Write a log entry for error event
        /// </summary>
        /// <param name="mediaNumber">Current media number</param>
        /// <param name="args">Event arguments</param>
        public void WriteLogEntry(uint mediaNumber, StatusEventArgs args)
        {
            // Maps a status event to a log type and level, then sends it to the main log or, for a
            // non-zero media number, to that disc's log.
            lock (this)
            {
                // These defaults also apply to any status type not listed below, which is
                // therefore logged as an error at Normal level.
                LogLevel logLevel = LogLevel.Normal;
                LogType logType = LogType.Error;
                switch (args.StatusType)
                {
                    case StatusType.Error:
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        break;
                    case StatusType.Info:
                        logType = LogType.Info;
                        break;
                    case StatusType.Panic:
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        break;
                    case StatusType.Warning:
                        logType = LogType.Warning;
                        break;
                }

                // Media number 0 means the event belongs to no disc, so it goes to the main log.
                if (mediaNumber == 0)
                {
                    WriteLogEntryById(logType, logLevel, "MSGID_STRING", args.Message);
                }
                else
                {
                    // With StartSequenceNumber 1, media number 3 is written to discLogFiles key 2;
                    // if that disc never had a DiscInProgress, the key is missing and the line is
                    // lost to a console message.
                    WriteToDiscLog((int)mediaNumber, logType, logLevel, args.Message);
                }
            }
        }

        /// <summary>
        /// Write a log entry for copy event
        /// </summary>
        /// <param name="args">Event arguments</param>
        public void WriteLogEntry(CopyStatusEventArgs args)
        {
            // Builds a localized message for one copy status, registers the per-disc log on
            // DiscInProgress, and sends the message to the disc log or the main log. DiscBad,
            // DiscGood and DiscInProgress write inside their case and then also pass through the
            // common block at the end.
            lock (this)
            {
                LogType logType = LogType.Info;
                LogLevel logLevel = LogLevel.Normal;
                string message = string.Empty;
                bool logMessageToDiscLog = false;
                // This local shadows the field of the same name; assigning it in the
                // DiscInProgress case does not change where the handler routes output.
                int discLogIndex;

                switch (args.CopyStatus)
                {
                    // Cases that leave logMessageToDiscLog false (Aborting, Initializing,
                    // LoadingBad, and Error without a disc) end up in the main log; directory,
                    // file and track results are sent to the current disc's log.
                    case CopyStatus.Aborting:
                        message = csres.LoadMessage("LogCopyStatusAborting");
                        logType = LogType.Warning;
                        break;
                    // Bad directory and file results are logged as errors at Error level; good
                    // results use the Full level and show the destination without the "\\?\"
                    // prefix.
                    case CopyStatus.DirBad:
                        message = csres.LoadMessage("LogCopyStatusDirBad", args.SourcePath);
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.DirGood:
                        message = csres.LoadMessage("LogCopyStatusDirGood", args.SourcePath, MakeNicePath(args.DestinationPath));
                        logLevel = LogLevel.Full;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.DirGoodCreationError:
                        message = csres.LoadMessage("LogCopyStatusDirGoodCreationError");
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    // Data copies report directory and file counts, including bad ones; image
                    // copies report only the disc number. Each has a variant with the job name
                    // when JobName is not empty.
                    case CopyStatus.DiscBad:
                        if (args.CopyMode == CopyMode.Data)
                        {
                            if (JobName.Length == 0)
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscTreeBad",
                                                                args.DiscNumber,
                                                                args.NumberOfCopiedDirs,
                                                                args.NumberOfCopiedFiles,
                                                                args.NumberOfBadDirs,
                                                                args.NumberOfBadFiles);
                            }
                            else
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscTreeBadJN",
                                                    args.DiscNumber,
                                                    JobName,
                                                    args.NumberOfCopiedDirs,
                                                    args.NumberOfCopiedFiles,
                                                    args.NumberOfBadDirs,
                                                    args.NumberOfBadFiles);
                            }
                        }
                        else
                        {
                            if (JobName.Length == 0)
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscImgBad",
                                                    args.DiscNumber);
                            }
                            else
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscImgBadJN",
                                                    args.DiscNumber,
                                                    JobName);
                            }
                        }
                        // The disc result is written here to the disc log without any error-code
                        // text; because logMessageToDiscLog stays false, the common block below
                        // writes the same message to the main log as well, with the error text
                        // appended when ErrorCode is set.
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;

                        // disc has been copied finished with errors --> write to disc log
                        WriteToDiscLog(args.DiscNumber, logType, logLevel, message);
                        break;
                    case CopyStatus.DiscGood:
                        if (args.CopyMode == CopyMode.Data)
                        {
                            if (JobName.Length == 0)
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscTreeGood",
                                                                args.DiscNumber,
                                                                args.NumberOfCopiedDirs,
                                                                args.NumberOfCopiedFiles);
                            }
                            else
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscTreeGoodJN",
                                                                args.DiscNumber,
                                                                JobName,
                                                                args.NumberOfCopiedDirs,
                                                                args.NumberOfCopiedFiles);
                            }
                        }
                        else
                        {
                            if (JobName.Length == 0)
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscImgGood",
                                                                args.DiscNumber);
                            }
                            else
                            {
                                message = csres.LoadMessage("LogCopyStatusDiscImgGoodJN",
                                                                args.DiscNumber,
                                                                JobName);
                            }
                        }
                        // Successful discs keep the Info type and Normal level and, like DiscBad,
                        // appear in both the disc log and the main log.
                        logLevel = LogLevel.Normal;

                        // disc has been copied finished without errors --> write to disc log
                        WriteToDiscLog(args.DiscNumber, logType, logLevel, message);
                        break;
                    case CopyStatus.Error:
                        message = csres.LoadMessage("LogCopyStatusError");
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        // A copy error is attached to a disc only when a disc number is set; with
                        // disc number 0 it goes to the main log.
                        logMessageToDiscLog = args.DiscNumber > 0;
                        break;
                    case CopyStatus.FileBad:
                        message = csres.LoadMessage("LogCopyStatusFileBad", args.SourcePath);
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.FileBadCreationError:
                        message = csres.LoadMessage("LogCopyStatusFileBadCreationError", args.SourcePath);
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.FileGood:
                        message = csres.LoadMessage("LogCopyStatusFileGood", args.SourcePath, MakeNicePath(args.DestinationPath));
                        logLevel = LogLevel.Full;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.FileGoodCreationError:
                        message = csres.LoadMessage("LogCopyStatusFileGoodCreationError", args.SourcePath);
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.Initializing:
                        message = csres.LoadMessage("LogCopyStatusInitializing");
                        break;
                    case CopyStatus.TrackBad:
                        message = csres.LoadMessage("LogCopyStatusTrackBad");
                        logType = LogType.Error;
                        logLevel = LogLevel.Error;
                        logMessageToDiscLog = true;
                        break;
                    case CopyStatus.TrackGood:
                        message = csres.LoadMessage("LogCopyStatusTrackGood");
                        logLevel = LogLevel.Full;
                        logMessageToDiscLog = true;
                        break;
                    // A disc that failed to load has no disc log yet, so this error stays in the
                    // main log.
                    case CopyStatus.LoadingBad:
                        message = csres.LoadMessage("LogCopyStatusLoadingBad", args.DiscNumber);
                        logLevel = LogLevel.Error;
                        logType = LogType.Error;
                        break;
                    // Starts a disc: registers its log file, announces it in both logs, then
                    // replaces the message with a note naming the disc log file, which the common
                    // block writes to the main log.
                    case CopyStatus.DiscInProgress:
                        // New disc log path
                        discLogIndex = args.DiscNumber - (int)startSequenceNumber;

                        // The handler is created once per key; a repeated DiscInProgress for the
                        // same disc number reuses the existing handler and file name. Example:
                        // StartSequenceNumber 1 and DiscNumber 4 give key 3.
                        if (!discLogFiles.ContainsKey(discLogIndex))
                        {
                            discLogFiles[discLogIndex] = new LogFileHandler();
                            discLogFiles[discLogIndex].SetFileName(MakeDiscLogFilePath(args));
                        }

                        if (JobName.Length == 0)
                        {
                            message = csres.LoadMessage("LogCopyStatusDiscInProgress", args.DiscNumber);
                        }
                        else
                        {
                            message = csres.LoadMessage("LogCopyStatusDiscInProgressJN", args.DiscNumber, JobName);
                        }
                        // The announcement uses the Error level with the Info type.
                        logLevel = LogLevel.Error;
                        
                        WriteToDiscLog(args.DiscNumber, logType, logLevel, message);

                        // The announcement is written directly to both logs before message is
                        // replaced, so the common block below handles only the log file name line.
                        WriteLogEntryById(logType, logLevel, "MSGID_STRING", message);

                        // Write LogFileName append
                        message = csres.LoadMessage("LogCopyStatusLogFileName", MakeNicePath(MakeDiscLogFilePath(args)), args.DiscNumber);
                        break;
                }
                
                // Common tail: error text is appended only here, so messages already written
                // inside a case do not carry it in that copy.
                if (string.IsNullOrEmpty(message) == false)
                {
                    // translate the error code into a message
                    if (args.ErrorCode != ErrorCode.NoError)
                    {
                        // For example, a bad-file message with ErrorCode.FDReadError gets the
                        // localized file read error text joined to it by MSGID_STRINGCAT.
                        message = csres.LoadMessage("MSGID_STRINGCAT", message, MapErrorCodeToLogMessage(args.ErrorCode));
                    }

                    if (message.Length > 0)
                    {
                        // Disc-log lines are keyed by args.DiscNumber through WriteToDiscLog; a
                        // disc with no registered handler loses the line to a caught exception
                        // printed on the console.
                        if (logMessageToDiscLog)
                        {
                            WriteToDiscLog(args.DiscNumber, logType, logLevel, message);
                        }
                        else
                        {
                            WriteLogEntryById(logType, logLevel, "MSGID_STRING", message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write log entry in specified language
        /// </summary>
        /// <param name="logType">The log type</param>
        /// <param name="logLevel">The log level</param>
        /// <param name="messageId">Message ID</param>
        /// <param name="args">Parameters for string format</param>
        public void WriteLogEntryById(LogType logType, LogLevel logLevel, string messageId, params object[] args)
        {
            // Single path from every write method to csres; the text itself reaches a file only
            // through the MessageReceived handler.
            lock (this)
            {
                // Convert log type
                MessageType msgType = MessageType.Error;
                // Each of the three LogType values maps to the MessageType of the same name; Error
                // is the default for any other value.
                switch (logType)
                {
                    case LogType.Info:
                        msgType = MessageType.Info;
                        break;
                    case LogType.Error:
                        msgType = MessageType.Error;
                        break;
                    case LogType.Warning:
                        msgType = MessageType.Warning;
                        break;
                }
                // Resolves messageId with args and prints it; whether the line lands in a disc log
                // depends on writeNextEntryToDiscLog at the moment the event fires.
                csres.PrintMessage(msgType, messageId, args);
            }
        }
        #endregion

        /// <summary>
        /// Writes every line carried by the event to one target, chosen by the routing fields at
        /// the time of the call. It takes no lock itself and relies on the public methods' lock
        /// around the PrintMessage call that raises the event.
        /// </summary>
        private void WriteLogEntry(object sender, MessageEventArgs e)
        {
            foreach (string logText in e.Messages)
            {
                try
                {
                    // When false, the line goes to the main log regardless of discLogIndex.
                    if (writeNextEntryToDiscLog == false)
                    {
                        logFile.WriteEntry(logText);
                    }
                    else
                    {
                        // Throws KeyNotFoundException when no handler exists for discLogIndex, for
                        // example before the disc's DiscInProgress or after Cleanup.
                        discLogFiles[discLogIndex].WriteEntry(logText);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported on the console per line, so one failed write does not
                    // stop the remaining lines or reach the caller.
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Write log entry in disc log file
        /// </summary>
        /// <param name="mediaNumber">The media number</param>
        /// <param name="logType">The log type</param>
        /// <param name="logLevel">The log level</param>
        /// <param name="message">The log message</param>
        private void WriteToDiscLog(int mediaNumber, LogType logType, LogLevel logLevel, string message)
        {
            // Redirects exactly one message to a disc log by switching the routing fields around a
            // single WriteLogEntryById call; the lock keeps other threads from writing while the
            // redirect is active.
            lock (this)
            {
                writeNextEntryToDiscLog = true;
                // Example: with StartSequenceNumber 5, media number 7 selects key 2.
                discLogIndex = mediaNumber - (int)startSequenceNumber;

                WriteLogEntryById(logType, logLevel, "MSGID_STRING", message);

                // Restores routing to the main log so the next message is not also written to this
                // disc's log.
                writeNextEntryToDiscLog = false;
                discLogIndex = 0;
            }
        }

        /// <summary>
        /// Translate CopyFinishMode into LogType
        /// </summary>
        /// <param name="copyFinishMode">Finish mode</param>
        /// <returns>Log type</returns>
        private static LogType GetLogTypeFromFinishMode(CopyFinishMode copyFinishMode)
        {
            // Cancelled and FinishedWithoutDiscs become warnings, Failed and FinishedWithErrors
            // become errors, and Succeeded or any unlisted mode stays Info.
            LogType logType = LogType.Info;

            switch (copyFinishMode)
            {
                case CopyFinishMode.Cancelled:
                    logType = LogType.Warning;
                    break;
                case CopyFinishMode.Failed:
                    logType = LogType.Error;
                    break;
                case CopyFinishMode.FinishedWithErrors:
                    logType = LogType.Error;
                    break;
                case CopyFinishMode.FinishedWithoutDiscs:
                    logType = LogType.Warning;
                    break;
                case CopyFinishMode.Succeeded:
                    logType = LogType.Info;
                    break;
            }

            return logType;
        }

        /// <summary>
        /// Map the copy finish mode to console message.
        /// </summary>
        /// <param name="copyFinishMode">The copy finish mode</param>
        /// <returns>The corresponding message</returns>
        public string MapCopyFinishModeToLogMessage(CopyFinishMode copyFinishMode)
        {
            // Each finish mode maps to the resource id "FinishMode" plus the mode name; an
            // unlisted mode returns an empty string.
            string message = string.Empty;

            switch (copyFinishMode)
            {
                case CopyFinishMode.Cancelled:
                    message = csres.LoadMessage("FinishModeCancelled");
                    break;
                case CopyFinishMode.Failed:
                    message = csres.LoadMessage("FinishModeFailed");
                    break;
                case CopyFinishMode.FinishedWithErrors:
                    message = csres.LoadMessage("FinishModeFinishedWithErrors");
                    break;
                case CopyFinishMode.FinishedWithoutDiscs:
                    message = csres.LoadMessage("FinishModeFinishedWithoutDiscs");
                    break;
                case CopyFinishMode.Succeeded:
                    message = csres.LoadMessage("FinishModeSucceeded");
                    break;
            }

            return message;
        }

        /// <summary>
        /// Map the error code to console message.
        /// </summary>
        /// <param name="errorCode">The error code</param>
        /// <returns>The corresponding message</returns>
        public string MapErrorCodeToLogMessage(ErrorCode errorCode)
        {
            // Each code maps to the resource id "Error" plus the code name; NoError and any
            // unlisted code return an empty string, which callers join with MSGID_STRINGCAT.
            string message = string.Empty;

            switch (errorCode)
            {
                case ErrorCode.NoError:
                    message = string.Empty;
                    break;
                case ErrorCode.BadAddress:
                    message = csres.LoadMessage("ErrorBadAddress");
                    break;
                case ErrorCode.BadHandle:
                    message = csres.LoadMessage("ErrorBadHandle");
                    break;
                case ErrorCode.BadParm:
                    message = csres.LoadMessage("ErrorBadParm");
                    break;
                case ErrorCode.BadRequest:
                    message = csres.LoadMessage("ErrorBadRequest");
                    break;
                case ErrorCode.Busy:
                    message = csres.LoadMessage("ErrorBusy");
                    break;
                case ErrorCode.Cancelled:
                    message = csres.LoadMessage("ErrorCancelled");
                    break;
                case ErrorCode.DiscAlreadyMounted:
                    message = csres.LoadMessage("ErrorDiscAlreadyMounted");
                    break;
                case ErrorCode.DiscIllFormat:
                    message = csres.LoadMessage("ErrorDiscIllFormat");
                    break;
                case ErrorCode.DiscIllType:
                    message = csres.LoadMessage("ErrorDiscIllType");
                    break;
                case ErrorCode.DiscLocked:
                    message = csres.LoadMessage("ErrorDiscLocked");
                    break;
                case ErrorCode.DiscNoSpace:
                    message = csres.LoadMessage("ErrorDiscNoSpace");
                    break;
                case ErrorCode.DiscNotEmpty:
                    message = csres.LoadMessage("ErrorDiscNotEmpty");
                    break;
                case ErrorCode.DiscNotMounted:
                    message = csres.LoadMessage("ErrorDiscNotMounted");
                    break;
                case ErrorCode.DiscReadError:
                    message = csres.LoadMessage("ErrorDiscReadError");
                    break;
                case ErrorCode.DiscReadOnly:
                    message = csres.LoadMessage("ErrorDiscReadOnly");
                    break;
                case ErrorCode.DiscUnrecorded:
                    message = csres.LoadMessage("ErrorDiscUnrecorded");
                    break;
                case ErrorCode.DiscCopyTimeout:
                    message = csres.LoadMessage("ErrorDiscCopyTimeout");
                    break;
                case ErrorCode.DiscCopyTimeoutOnErrors:
                    message = csres.LoadMessage("ErrorDiscCopyTimeoutOnErrors");
                    break;
                case ErrorCode.DiscWriteError:
                    message = csres.LoadMessage("ErrorDiscWriteError");
                    break;
                case ErrorCode.DriveFailure:
                    message = csres.LoadMessage("ErrorDriveFailure");
                    break;
                case ErrorCode.DriveNoAccess:
                    message = csres.LoadMessage("ErrorDriveNoAccess");
                    break;
                case ErrorCode.DriveNoDisc:
                    message = csres.LoadMessage("ErrorDriveNoDisc");
                    break;
                case ErrorCode.DriveNoRights:
                    message = csres.LoadMessage("ErrorDriveNoRights");
                    break;
                case ErrorCode.DriveNotPresent:
                    message = csres.LoadMessage("ErrorDriveNotPresent");
                    break;
                case ErrorCode.DriveNotReady:
                    message = csres.LoadMessage("ErrorDriveNotReady");
                    break;
                case ErrorCode.DriveNotSupported:
                    message = csres.LoadMessage("ErrorDriveNotSupported");
                    break;
                case ErrorCode.DriveReadOnly:
                    message = csres.LoadMessage("ErrorDriveReadOnly");
                    break;
                case ErrorCode.DriveWriteError:
                    message = csres.LoadMessage("ErrorDriveWriteError");
                    break;
                case ErrorCode.FDBadFormat:
                    message = csres.LoadMessage("ErrorFDBadFormat");
                    break;
                case ErrorCode.FDBadHandle:
                    message = csres.LoadMessage("ErrorFDBadHandle");
                    break;
                case ErrorCode.FDExists:
                    message = csres.LoadMessage("ErrorFDExists");
                    break;
                case ErrorCode.FDIllName:
                    message = csres.LoadMessage("ErrorFDIllName");
                    break;
                case ErrorCode.FDIOError:
                    message = csres.LoadMessage("ErrorFDIOError");
                    break;
                case ErrorCode.FDLevel:
                    message = csres.LoadMessage("ErrorFDLevel");
                    break;
                case ErrorCode.FDNoAccess:
                    message = csres.LoadMessage("ErrorFDNoAccess");
                    break;
                case ErrorCode.FDNoCDIApp:
                    message = csres.LoadMessage("ErrorFDNoCDIApp");
                    break;
                case ErrorCode.FDNoHandle:
                    message = csres.LoadMessage("ErrorFDNoHandle");
                    break;
                case ErrorCode.FDNoSpace:
                    message = csres.LoadMessage("ErrorFDNoSpace");
                    break;
                case ErrorCode.FDNotFound:
                    message = csres.LoadMessage("ErrorFDNotFound");
                    break;
                case ErrorCode.FDReadError:
                    message = csres.LoadMessage("ErrorFDReadError");
                    break;
                case ErrorCode.FDReadOnly:
                    message = csres.LoadMessage("ErrorFDReadOnly");
                    break;
                case ErrorCode.FDWriteError:
                    message = csres.LoadMessage("ErrorFDWriteError");
                    break;
                case ErrorCode.IllLicenseKey:
                    message = csres.LoadMessage("ErrorIllLicenseKey");
                    break;
                case ErrorCode.ImageFDIllName:
                    message = csres.LoadMessage("ErrorImageFDIllName");
                    break;
                case ErrorCode.ImageFDNoAccess:
                    message = csres.LoadMessage("ErrorImageFDNoAccess");
                    break;
                case ErrorCode.ImageFDNotFound:
                    message = csres.LoadMessage("ErrorImageFDNotFound");
                    break;
                case ErrorCode.ImageFExists:
                    message = csres.LoadMessage("ErrorImageFExists");
                    break;
                case ErrorCode.ImageFIllFormat:
                    message = csres.LoadMessage("ErrorImageFIllFormat");
                    break;
                case ErrorCode.ImageFIllVersion:
                    message = csres.LoadMessage("ErrorImageFIllVersion");
                    break;
                case ErrorCode.ImageFIOError:
                    message = csres.LoadMessage("ErrorImageFIOError");
                    break;
                case ErrorCode.ImageFNoHandles:
                    message = csres.LoadMessage("ErrorImageFNoHandles");
                    break;
                case ErrorCode.ImageFNoSpace:
                    message = csres.LoadMessage("ErrorImageFNoSpace");
                    break;
                case ErrorCode.Internal:
                    message = csres.LoadMessage("ErrorInternal");
                    break;
                // The one mapping that does not follow the name pattern: LdrError loads
                // "ErrorLdrAutoloader".
                case ErrorCode.LdrError:
                    message = csres.LoadMessage("ErrorLdrAutoloader");
                    break;
                case ErrorCode.LdrCommFailure:
                    message = csres.LoadMessage("ErrorLdrCommFailure");
                    break;
                case ErrorCode.LdrConfigError:
                    message = csres.LoadMessage("ErrorLdrConfigError");
                    break;
                case ErrorCode.LdrCouldNotDrop:
                    message = csres.LoadMessage("ErrorLdrCouldNotDrop");
                    break;
                case ErrorCode.LdrCouldNotPick:
                    message = csres.LoadMessage("ErrorLdrCouldNotPick");
                    break;
                case ErrorCode.LdrDiscLost:
                    message = csres.LoadMessage("ErrorLdrDiscLost");
                    break;
                case ErrorCode.LdrDoorOpen:
                    message = csres.LoadMessage("ErrorLdrDoorOpen");
                    break;
                case ErrorCode.LdrDriveInvalid:
                    message = csres.LoadMessage("ErrorLdrDriveInvalid");
                    break;
                case ErrorCode.LdrElementFull:
                    message = csres.LoadMessage("ErrorLdrElementFull");
                    break;
                case ErrorCode.LdrGripperEmpty:
                    message = csres.LoadMessage("ErrorLdrGripperEmpty");
                    break;
                case ErrorCode.LdrGripperFull:
                    message = csres.LoadMessage("ErrorLdrGripperFull");
                    break;
                case ErrorCode.LdrNoAccess:
                    message = csres.LoadMessage("ErrorLdrNoAccess");
                    break;
                case ErrorCode.LdrNoDisc:
                    message = csres.LoadMessage("ErrorLdrNoDisc");
                    break;
                case ErrorCode.LdrNotPresent:
                    message = csres.LoadMessage("ErrorLdrNotPresent");
                    break;
                case ErrorCode.LdrPaused:
                    message = csres.LoadMessage("ErrorLdrPaused");
                    break;
                case ErrorCode.LdrPrinterJam:
                    message = csres.LoadMessage("ErrorLdrPrinterJam");
                    break;
                case ErrorCode.LdrPrinterNoInk:
                    message = csres.LoadMessage("ErrorLdrPrinterNoInk");
                    break;
                case ErrorCode.LdrPrinterPaused:
                    message = csres.LoadMessage("ErrorLdrPrinterPaused");
                    break;
                case ErrorCode.LdrPrintError:
                    message = csres.LoadMessage("ErrorLdrPrintError");
                    break;
                case ErrorCode.LdrPutMultipleDiscs:
                    message = csres.LoadMessage("ErrorLdrPutMultipleDiscs");
                    break;
                case ErrorCode.LdrRotFailure:
                    message = csres.LoadMessage("ErrorLdrRotFailure");
                    break;
                case ErrorCode.LdrRotNotPresent:
                    message = csres.LoadMessage("ErrorLdrRotNotPresent");
                    break;
                case ErrorCode.NoMoreLicenses:
                    message = csres.LoadMessage("ErrorNoMoreLicenses");
                    break;
                case ErrorCode.NoUID:
                    message = csres.LoadMessage("ErrorNoUID");
                    break;
                case ErrorCode.OutOfMemory:
                    message = csres.LoadMessage("ErrorOutOfMemory");
                    break;
                case ErrorCode.VolBadCatalog:
                    message = csres.LoadMessage("ErrorVolBadCatalog");
                    break;
                case ErrorCode.VolBadISRC:
                    message = csres.LoadMessage("ErrorVolBadISRC");
                    break;
                case ErrorCode.VolBadStructure:
                    message = csres.LoadMessage("ErrorVolBadStructure");
                    break;
                case ErrorCode.VolDIllLevel:
                    message = csres.LoadMessage("ErrorVolDIllLevel");
                    break;
                case ErrorCode.VolFDExists:
                    message = csres.LoadMessage("ErrorVolFDExists");
                    break;
                case ErrorCode.VolFDIllName:
                    message = csres.LoadMessage("ErrorVolFDIllName");
                    break;
                case ErrorCode.VolFDIllPath:
                    message = csres.LoadMessage("ErrorVolFDIllPath");
                    break;
                case ErrorCode.VolFDNoAccess:
                    message = csres.LoadMessage("ErrorVolFDNoAccess");
                    break;
                case ErrorCode.VolFDNotFound:
                    message = csres.LoadMessage("ErrorVolFDNotFound");
                    break;
                case ErrorCode.VolIDNotUnique:
                    message = csres.LoadMessage("ErrorVolIDNotUnique");
                    break;
                case ErrorCode.VolVerificationError:
                    message = csres.LoadMessage("ErrorVolVerificationError");
                    break;
            }

            return message;
        }

        /// <summary>
        /// Log type passed to WriteLogEntryById, where it is converted to the csres MessageType of
        /// the same name.
        /// </summary>
        public enum LogType
        {
            Info, Error, Warning
        }

        /// <summary>
        /// Detail levels with explicit values ordered Error &lt; Normal &lt; Full &lt; Debug &lt;
        /// Trace; this class assigns only Error, Normal and Full.
        /// </summary>
        public enum LogLevel : int
        {
            Error = 0,
            Normal = 1,
            Full = 2,
            Debug = 10,
            Trace = 11
        }
    }
}
