/*
 * Status phases: unspecified, begin, continuation and end, numbered 0 to 3.
 */
namespace PoINT.AVSDK.Base {
	public enum avStatType
	{
		avSTT_NotSpecified,
		avSTT_Begin,
		avSTT_Continuation,
		avSTT_End
	};
}
