/*
 * Reads and writes a log file through native Module1 functions that take the file name stored by
 * SetFileName. GetEntries hands each line and its offsets to a callback, which asks the injected
 * parser to fill an entry and merges refused lines into the previous entry. Every native status
 * passes through CheckError, which maps it to the public LogFileError and throws LogFileException
 * on anything but LogNoError. The static Map helpers turn native message types and application ids
 * into the public enums.
 */
using System.Collections.Generic;

namespace PoINT.LogViewer
{
    public partial class LogFileHandler : ILogFileReader, ILogFileWriter
    {
        private string _fileName;
        /// <summary>
        /// Set only by the parser constructor; the parameterless constructor leaves it null, and
        /// GetEntries calls it for every line.
        /// </summary>
        private IEntryParser _entryParser;
        private Language _language;

        public LogFileHandler(IEntryParser entryParser)
        {
            _entryParser = entryParser;
            _language = Language.English;
        }

        public LogFileHandler()
        {
            _language = Language.English;
        }

        public virtual void SetFileName(string fileName)
        {
            _fileName = fileName;
        }

        public virtual LogEntry[] GetEntries()
        {
            // uint.MaxValue works as no limit, so the read runs until the native reader stops
            // calling back.
            return GetEntries(0UL, uint.MaxValue);
        }

        /// <summary>
        /// Reads up to noOfEntries entries, one a line, starting at the first line at or after
        /// offset. A line the parser refuses, such as an empty one, is counted to the entry before
        /// it, so a read to the end ends with the file's size as NextEntryOffset.
        /// </summary>
        public virtual LogEntry[] GetEntries(ulong offset, uint noOfEntries)
        {
            List<LogEntry> entries = new List<LogEntry>();
            // The native reader calls the delegate once per line with the line's start offset and
            // the offset after it; the delegate returns false to ask it to stop. A non-success
            // status is thrown after the callbacks have run.
            CheckError(Module1.LfaReadLines(_fileName, offset, delegate(string line, ulong lineOffset, ulong nextOffset)
            {
                // A fresh entry per line; the parser fills it, and its verdict decides whether it
                // becomes a new entry.
                LogEntry entry = new LogEntry(lineOffset, nextOffset);
                if (_entryParser.ParseLine(line, entry))
                {
                    // Only the next accepted line ends the read, so refused lines before it
                    // still join the last entry.
                    if (entries.Count == noOfEntries)
                    {
                        // Example with noOfEntries 2 and lines A accepted, B refused, C accepted,
                        // D accepted: A is added, B widens A, C is added, and D returns false,
                        // giving two entries.
                        return false;
                    }
                    entries.Add(entry);
                }
                else if (entries.Count > 0)
                {
                    LogEntry last = entries[entries.Count - 1];
                    // A new entry keeps the earlier start offset but takes this line's end offset,
                    // so it spans both lines; it copies the application id and messages from the
                    // previous entry, and whatever the parser put into the refused line's entry is
                    // discarded.
                    entry = new LogEntry(last.Offset, nextOffset);
                    entry.ApplicationId = last.ApplicationId;
                    foreach (LogMessage message in last.Messages)
                    {
                        entry.AddLogMessage(message);
                    }
                    // Replacing the last slot keeps the list at one entry per accepted line.
                    entries[entries.Count - 1] = entry;
                }
                return true;
            }));
            return entries.ToArray();
        }

        public virtual ulong GetFileSize()
        {
            ulong fileSize;
            // fileSize is returned only when the status is success; otherwise CheckError throws
            // first.
            CheckError(Module1.LfaGetFileSize(_fileName, out fileSize));
            return fileSize;
        }

        public virtual void WriteEntry(string logEntry)
        {
            // The string goes to the native writer as given; a failing status surfaces as
            // LogFileException.
            CheckError(Module1.LfaWriteEntry(_fileName, logEntry));
        }

        /// <summary>
        /// LogNoError returns quietly; every other native value is mapped and thrown as
        /// LogFileException carrying the public code.
        /// </summary>
        private static void CheckError(global::LogFileError error)
        {
            if (error != global::LogFileError.LogNoError)
            {
                throw new LogFileException(MapLogFileError(error));
            }
        }

        public virtual void SetLanguage(Language language)
        {
            _language = language;
        }

        /// <summary>
        /// Each listed native error maps to its namesake; an unlisted value maps to LogNoError, and
        /// through CheckError such a value still throws, carrying LogNoError.
        /// </summary>
        internal static LogFileError MapLogFileError(global::LogFileError error)
        {
            switch (error)
            {
                case global::LogFileError.LogNoError:
                    return LogFileError.LogNoError;
                case global::LogFileError.LogOutOfMemory:
                    return LogFileError.LogOutOfMemory;
                case global::LogFileError.LogBadRequest:
                    return LogFileError.LogBadRequest;
                case global::LogFileError.LogBadParam:
                    return LogFileError.LogBadParam;
                case global::LogFileError.LogBadAddress:
                    return LogFileError.LogBadAddress;
                case global::LogFileError.LogBusy:
                    return LogFileError.LogBusy;
                case global::LogFileError.LogCancelled:
                    return LogFileError.LogCancelled;
                case global::LogFileError.LogFileNoAccess:
                    return LogFileError.LogFileNoAccess;
                case global::LogFileError.LogFileNotFound:
                    return LogFileError.LogFileNotFound;
                case global::LogFileError.LogFileNoSpace:
                    return LogFileError.LogFileNoSpace;
                case global::LogFileError.LogFileNoHandles:
                    return LogFileError.LogFileNoHandles;
                case global::LogFileError.LogFileIOErr:
                    return LogFileError.LogFileIOErr;
                case global::LogFileError.LogFileEndOfFile:
                    return LogFileError.LogFileEndOfFile;
                case global::LogFileError.LanguageNotSupported:
                    return LogFileError.LanguageNotSupported;
                case global::LogFileError.TranslationError:
                    return LogFileError.TranslationError;
                case global::LogFileError.ModuleNotFound:
                    return LogFileError.ModuleNotFound;
                default:
                    return LogFileError.LogNoError;
            }
        }

        /// <summary>
        /// LogInfo, LogWarning, LogError and LogPanic map to their namesakes; any other native type
        /// falls back to Info.
        /// </summary>
        internal static MessageType MapMessageType(LogMessageType logMessageType)
        {
            switch (logMessageType)
            {
                case LogMessageType.LogInfo:
                    return MessageType.Info;
                case LogMessageType.LogWarning:
                    return MessageType.Warning;
                case LogMessageType.LogError:
                    return MessageType.Error;
                case LogMessageType.LogPanic:
                    return MessageType.Panic;
                default:
                    return MessageType.Info;
            }
        }

        /// <summary>
        /// Only the single known native application id maps to Dorrodor; every other id yields Unknown.
        /// </summary>
        internal static ApplicationIdentifier MapApplicationIdentifier(LogApplicationId id)
        {
            if (id == LogApplicationId.LogDorrodorApplId)
            {
                return ApplicationIdentifier.Dorrodor;
            }
            else
            {
                return ApplicationIdentifier.Unknown;
            }
        }
    }
}
