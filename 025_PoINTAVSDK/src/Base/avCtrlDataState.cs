/*
 * Drive state bits that combine with OR; 0x8002 means in use with a disc in.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avCtrlDataState : uint
	{
		AV_DEVSTATE_TRAY_OUT    = 0x00000001,
		AV_DEVSTATE_DISC_IN     = 0x00000002,
		AV_DEVSTATE_IN_USE		= 0x00008000
	};
}
