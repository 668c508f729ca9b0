/*
 * Track states numbered from unknown at 0 through invisible at 4.
 */
namespace PoINT.AVSDK.Base {
	public enum avTrackStatus
	{
		avTS_Unknown,
		avTS_Reserved,
		avTS_Formatted,
		avTS_Written,
		avTS_Invisible
	};
}
