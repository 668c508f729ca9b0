/*
 * Message types from info at 0 up to panic at 3.
 */
namespace PoINT.AVSDK.Base {
	public enum avMsgType
	{
		avMT_Info,
		avMT_Warning,
		avMT_Error,
		avMT_Panic
	};
}
