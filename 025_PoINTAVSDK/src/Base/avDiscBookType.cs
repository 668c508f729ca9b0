/*
 * Book type choices for a disc, numbered 0 to 3 in declaration order.
 */
namespace PoINT.AVSDK.Base {
	public enum avDiscBookType
	{
		avDBT_DontCare,
		avDBT_Default,
		avDBT_ROM,
		avDBT_Genuine
	};
}
