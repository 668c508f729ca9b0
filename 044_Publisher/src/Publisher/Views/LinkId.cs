/*
 * Assigns fixed integer identifiers to navigation links, from task pages to setup, labels, logs
 * and quality check.
 */
namespace Publisher.Views
{
	public enum LinkId
	{
		LinkData             = 0,
		LinkAudio            = 1,
		LinkVideo            = 2,
		LinkCopyJob          = 3,
		LinkImageJob         = 4,
		LinkPrintJob         = 5,
		LinkSetup            = 6,
		LinkLabelEditor      = 7,
		LinkLabelPool        = 8,
		LinkLogViewer        = 9,
		LinkQualityCheck     = 10,
	}
}
