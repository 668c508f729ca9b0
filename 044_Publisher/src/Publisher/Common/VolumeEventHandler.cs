/*
 * Declares the handler signature for events carrying a VolumeEventArgs payload.
 */
namespace Publisher.Common
{
	public delegate void VolumeEventHandler(object sender, VolumeEventArgs args);
}
