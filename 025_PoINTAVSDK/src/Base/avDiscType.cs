/*
 * Disc session state: empty, one session or several, numbered 0 to 2.
 */
namespace PoINT.AVSDK.Base {
	public enum avDiscType
	{
		avDT_Empty,
		avDT_SingleSession,
		avDT_MultiSession
	};
}
