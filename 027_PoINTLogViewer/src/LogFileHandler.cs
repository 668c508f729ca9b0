using System.Runtime.CompilerServices;

namespace PoINT.LogViewer
{
    public partial class LogFileHandler : ILogFileReader, ILogFileWriter
    {
        /// <summary>
        /// Null until SetFileName is called.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Only the constructor that takes a parser sets this; the parameterless constructor leaves
        /// it null.
        /// </summary>
        private IEntryParser _entryParser;
        /// <summary>
        /// Both constructors start with English until SetLanguage changes it.
        /// </summary>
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

        /// <summary>
        /// Reads from offset 0 with uint.MaxValue as the entry count, so the count sets no
        /// practical limit.
        /// </summary>
        public virtual LogEntry[] GetEntries()
        {
            return GetEntries(0UL, uint.MaxValue);
        }

        /// <summary>
        /// Only stores the value; it takes effect on the next read that uses it.
        /// </summary>
        public virtual void SetLanguage(Language language)
        {
            _language = language;
        }

        /// <summary>
        /// Maps the native error enum to the managed one case by case, so a change in either enum's
        /// numbering does not change the result.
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
                // Any native code without a case here is reported as LogNoError.
                default:
                    return LogFileError.LogNoError;
            }
        }

        /// <summary>
        /// Maps native message types to managed severities. Matching is by name, not numeric value,
        /// so the differing value order in MessageType does no harm.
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
                // Unrecognised native types are shown as Info.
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
