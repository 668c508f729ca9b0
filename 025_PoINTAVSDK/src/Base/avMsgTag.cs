/*
 * Text kinds for a message item: pure, formatted or path, 0 to 2.
 */
namespace PoINT.AVSDK.Base {
	public enum avMsgTag
	{
		avMT_PureText,
		avMT_FmtText,
		avMT_PathText
	};
}
