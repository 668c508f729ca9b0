// Stands in for the native log-file engine (the Lfa* functions and enums PoINT.LogViewer calls
// through Module1). It appends and reads plain text lines in the format PoINT.Tools.Logging's
// LogWriter writes: "Type\t: date - title - text", one entry a line, CR LF at the end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

internal enum LogFileError
{
    LogNoError = 0,
    LogOutOfMemory = 1,
    LogBadParam = 2,
    LogBadAddress = 3,
    LogBadRequest = 4,
    LogBusy = 5,
    LogCancelled = 6,
    LogFileNoAccess = 7,
    LogFileNotFound = 8,
    LogFileNoSpace = 9,
    LogFileNoHandles = 10,
    LogFileIOErr = 11,
    LogFileEndOfFile = 12,
    LanguageNotSupported = 13,
    TranslationError = 14,
    ModuleNotFound = 15
}

internal enum LogMessageType
{
    LogInfo = 0,
    LogWarning = 1,
    LogError = 2,
    LogPanic = 3
}

internal enum LogApplicationId
{
    LogDorrodorApplId = 1
}

internal enum LogLanguage
{
    LangDefault = 0,
    LangEnglish = 1,
    LangGerman = 2,
    LangFrench = 3,
    LangJapanese = 4
}

internal enum LogModuleId
{
    ModuleSdkBase = 0,
    ModuleClient = 1,
    ModuleControlServer = 2,
    ModuleProductionServer = 3,
    ModuleEcr = 4,
    ModuleDiscReader = 5
}

/// <summary>
/// Receives one line read from a log file with the byte offsets of its start and of the next
/// line; returning false ends the read.
/// </summary>
internal delegate bool LfaLineHandler(string line, ulong offset, ulong nextOffset);

internal static class Module1
{
    private static readonly object writeLock = new object();
    private static readonly Dictionary<LogModuleId, string> resources = new Dictionary<LogModuleId, string>();
    private static readonly DateTimeFormatInfo dateTimeFormat = new DateTimeFormatInfo();
    /// <summary>
    /// The type column of an entry, by LogMessageType, as LogWriter and the log viewer name them.
    /// </summary>
    private static readonly string[] MessageTypeLabels = { "Notice", "Warning", "ERROR", "FATAL ERROR" };

    static Module1()
    {
        dateTimeFormat.DateSeparator = "-";
        dateTimeFormat.TimeSeparator = ":";
    }

    /// <summary>
    /// Appends the entry dated now, with an empty title; line breaks in the text become spaces so
    /// the entry stays one line. An entry the message library printed starts with its type
    /// ("ERROR\t: text"), which is kept; any other entry is a notice. The file is created when
    /// missing.
    /// </summary>
    internal static LogFileError LfaWriteEntry(string fileName, string logEntry)
    {
        return Call(delegate
        {
            string text = logEntry.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
            string type = MessageTypeLabels[(int)LogMessageType.LogInfo];
            int end = text.IndexOf("\t: ");
            if (end > 0 && Array.IndexOf(MessageTypeLabels, text.Substring(0, end)) >= 0)
            {
                type = text.Substring(0, end);
                text = text.Substring(end + 3);
            }
            byte[] line = Encoding.UTF8.GetBytes(string.Format(dateTimeFormat, "{0}\t: {1:G} - - {2}\r\n", type, DateTime.Now, text));
            lock (writeLock)
            {
                using (FileStream file = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    file.Write(line, 0, line.Length);
                }
            }
        });
    }

    internal static LogFileError LfaGetFileSize(string fileName, out ulong fileSize)
    {
        ulong size = 0;
        LogFileError error = Call(delegate { size = (ulong)new FileInfo(fileName).Length; });
        fileSize = size;
        return error;
    }

    /// <summary>
    /// Hands the lines from offset up to the file's size at opening to the handler. An offset
    /// inside a line starts at the next one. Line ends are not part of the text.
    /// </summary>
    internal static LogFileError LfaReadLines(string fileName, ulong offset, LfaLineHandler handler)
    {
        return Call(delegate
        {
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 65536))
            {
                long size = file.Length;
                long position = (long)offset;
                MemoryStream line = new MemoryStream();
                // From the byte before the offset, the rest of that line is skipped: nothing
                // when it ends there, else the line the offset lies in.
                bool skip = position > 0;
                if (skip)
                {
                    position--;
                }
                file.Position = position;
                while (position < size)
                {
                    long start = position;
                    int b;
                    line.SetLength(0);
                    while (position < size && (b = file.ReadByte()) != -1)
                    {
                        position++;
                        if (b == '\n')
                        {
                            break;
                        }
                        line.WriteByte((byte)b);
                    }
                    if (skip)
                    {
                        skip = false;
                        continue;
                    }
                    string text = Encoding.UTF8.GetString(line.GetBuffer(), 0, (int)line.Length).TrimEnd('\r');
                    if (!handler(text, (ulong)start, (ulong)position))
                    {
                        break;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Keeps the message library of a module for the session; plain text lines need none.
    /// </summary>
    internal static void LfaSetResource(LogModuleId moduleId, string libraryPath)
    {
        lock (resources)
        {
            resources[moduleId] = libraryPath;
        }
    }

    internal static void LfaPrepareForUnload()
    {
        lock (resources)
        {
            resources.Clear();
        }
    }

    private static LogFileError Call(ThreadStart action)
    {
        try
        {
            action();
            return LogFileError.LogNoError;
        }
        catch (FileNotFoundException)
        {
            return LogFileError.LogFileNotFound;
        }
        catch (DirectoryNotFoundException)
        {
            return LogFileError.LogFileNotFound;
        }
        catch (IOException)
        {
            return LogFileError.LogFileIOErr;
        }
        catch (UnauthorizedAccessException)
        {
            return LogFileError.LogFileNoAccess;
        }
        catch (ArgumentException)
        {
            return LogFileError.LogBadParam;
        }
    }
}
