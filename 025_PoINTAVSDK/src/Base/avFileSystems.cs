/*
 * File system bits for ISO, Joliet and UDF; all three together give 0xE.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avFileSystems : uint
	{
		AV_VOFS_ISO		= 0x00000002,
		AV_VOFS_JOLIET	= 0x00000004,
		AV_VOFS_UDF		= 0x00000008
	};
}
