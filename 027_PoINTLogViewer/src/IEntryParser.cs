/*
 * Parser contract that fills a given entry from one line and reports whether it accepted the line,
 * marshalled as a one-byte boolean.
 */
using System.Runtime.InteropServices;

namespace PoINT.LogViewer
{
    public interface IEntryParser
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool ParseLine(string line, LogEntry logMessage);
    }
}
