/*
 * Adds flushing and discarding of buffered entries to the log writer contract.
 */
namespace PoINT.LogViewer
{
	public interface IBufferedLogFileWriter : ILogFileWriter
	{
		void FlushBuffer();
		void ClearBuffer();
	}
}
