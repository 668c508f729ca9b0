/*
 * Declares the handler signature for events carrying a ProgressMessageArgs payload.
 */
namespace Publisher.Common
{
	public delegate void ProgressMessageEventHandler(object sender, ProgressMessageArgs e);
}
