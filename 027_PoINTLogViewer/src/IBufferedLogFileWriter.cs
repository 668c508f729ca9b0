/*
 * Writer contract extended by two buffer operations, FlushBuffer and ClearBuffer.
 */
namespace PoINT.LogViewer
{
    public interface IBufferedLogFileWriter : ILogFileWriter
    {
        void FlushBuffer();

        void ClearBuffer();
    }
}
