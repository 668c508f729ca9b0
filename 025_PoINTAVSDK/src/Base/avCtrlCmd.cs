/*
 * Drive control commands, numbered 0 to 3 in declaration order.
 */
namespace PoINT.AVSDK.Base {
	public enum avCtrlCmd
	{
		avCC_CheckDisc,
		avCC_OpenTray,
		avCC_CloseTray,
		avCC_ResetLockCounter
	};
}
