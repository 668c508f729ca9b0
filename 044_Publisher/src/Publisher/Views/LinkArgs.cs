/*
 * Declares the handler signature for link events carrying LinkArgs.
 */
namespace Publisher.Views
{
	public delegate void LinkHandler(object sender, LinkArgs e);
}
