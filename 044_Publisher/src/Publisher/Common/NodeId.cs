/*
 * Assigns fixed integer identifiers to navigation nodes, from task pages through setup, job lists,
 * devices, tools, labels, logs and quality check; explicit values keep each number stable if
 * members move.
 */
namespace Publisher.Common
{
	public enum NodeId
	{
		Tasks                   = 0,
		Data                    = 1,
		Audio                   = 2,
		Video                   = 3,
		Copy                    = 4,
		Image                   = 5,
		Print                   = 6,
		Setup                   = 7,
		JoblistOverview         = 8,
		Joblist                 = 9,
		DeviceOverview          = 10,
		Device                  = 11,
		Tools                   = 12,
		LabelEditor             = 13,
		LabelPool               = 14,
		LogViewer               = 15,
		QualityCheck            = 16,
	}
}
