/*
 * Numbers the applications a log entry can come from, Unknown being zero.
 */
namespace PoINT.LogViewer
{
	public enum ApplicationIdentifier : int
	{
		Unknown = 0,
		Dorrodor    = 1
	}
}
