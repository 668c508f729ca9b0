/*
 * Closing choices after writing: don't close, close disc, or open next session.
 */
namespace PoINT.AVSDK.Base {
	public enum avLiaLoaType
	{
		avLLT_DontClose,
		avLLT_CloseDisc,
		avLLT_OpenNextSession
	};
}
