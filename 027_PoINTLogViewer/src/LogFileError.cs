/*
 * Public error codes; LogFileHandler maps each listed native error to the member of the same name
 * here and throws unless the result comes from a native LogNoError.
 */
namespace PoINT.LogViewer
{
    public enum LogFileError
    {
        ModuleNotFound = 15,
        TranslationError = 14,
        LanguageNotSupported = 13,
        LogFileEndOfFile = 12,
        LogFileIOErr = 11,
        LogFileNoHandles = 10,
        LogFileNoSpace = 9,
        LogFileNotFound = 8,
        LogFileNoAccess = 7,
        LogCancelled = 6,
        LogBusy = 5,
        LogBadRequest = 4,
        LogBadAddress = 3,
        LogBadParam = 2,
        LogOutOfMemory = 1,
        LogNoError = 0
    }
}
