/*
 * Parses one text line into a caller-supplied LogEntry and reports the result as a bool.
 */
namespace PoINT.LogViewer
{
	public interface IEntryParser
	{
		bool ParseLine(string line, LogEntry logMessage);
	}
}
