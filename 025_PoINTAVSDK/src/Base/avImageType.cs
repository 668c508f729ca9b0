/*
 * Image kinds stored as uint: raw is 0 and Toc is 1.
 */
namespace PoINT.AVSDK.Base {
	public enum avImageType : uint
	{
		avIT_Raw,
		avIT_Toc
	};
}
