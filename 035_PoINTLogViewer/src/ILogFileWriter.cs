/*
 * Writes text entries to a log file whose name is set separately.
 */
namespace PoINT.LogViewer
{
	public interface ILogFileWriter
	{
		void SetFileName(string fileName);

		void WriteEntry(string logEntry);
	}
}
