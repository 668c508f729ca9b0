using System;

namespace PoINT.LogViewer
{
    /// <summary>
    /// Thrown by LogFileHandler when the native engine reports an error; ErrorCode holds it.
    /// </summary>
    public class LogFileException : Exception
    {
        private LogFileError _errorCode;

        public LogFileException(LogFileError errorCode)
            : base(errorCode.ToString())
        {
            _errorCode = errorCode;
        }

        public LogFileError ErrorCode
        {
            get { return _errorCode; }
        }
    }
}
