/*
 * Reader contract for one named log file: its size, ranged or full entry reads, and a display
 * language; the handler reads whatever name SetFileName stored.
 */
namespace PoINT.LogViewer
{
    public interface ILogFileReader
    {
        void SetFileName(string fileName);

        ulong GetFileSize();

        LogEntry[] GetEntries(ulong offset, uint noOfEntries);

        LogEntry[] GetEntries();

        void SetLanguage(Language language);
    }
}
