/*
 * Declares the handler signature for events carrying ThreadFinishedEventArgs.
 */
namespace Publisher.Common
{
	public delegate void ThreadFinishedEventHandler(object sender, ThreadFinishedEventArgs e);
}
