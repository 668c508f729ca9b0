/*
 * Rotation control codes as uint; the values jump from 2 to 5.
 */
namespace PoINT.AVSDK.Base {
	public enum avRotCtrl : uint
	{
		avRC_Default = 0,
		avRC_CAV = 1,
		avRC_ZCAV = 2,
		avRC_CLV = 5,
		avRC_ZCLV = 6
	};
}
