/*
 * Writer contract: choose a target file name, then write one entry given as a string.
 */
namespace PoINT.LogViewer
{
    public interface ILogFileWriter
    {
        void SetFileName(string fileName);

        void WriteEntry(string logEntry);
    }
}
