/*
 * Directory listing detail levels, numbered 0 to 5, in plain and detailed pairs.
 */
namespace PoINT.AVSDK.Base {
	public enum avDirDetail
	{
		avDD_FD,
		avDD_FDDetail,
		avDD_FOnly,
		avDD_FOnlyDetail,
		avDD_DOnly,
		avDD_DOnlyDetail
	};
}
