/*
 * Reads entries from a named file, either all at once or a count from an offset, in a chosen
 * language.
 */
namespace PoINT.LogViewer
{
	public interface ILogFileReader
	{
		#region Methods

		void SetFileName(string	fileName);

		ulong GetFileSize();

		LogEntry[]	GetEntries();
		LogEntry[]	GetEntries(ulong offset, uint noOfEntries);

		void SetLanguage(Language language);

		#endregion
	}
}
