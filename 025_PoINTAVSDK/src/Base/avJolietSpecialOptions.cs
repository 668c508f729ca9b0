/*
 * Joliet option bits that reuse the ISO option values 0x1, 0x4, 0x1000 and 0x2000.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avJolietSpecialOptions : uint
	{
		AV_JOLIET_ENAB_AUTO_CONV	= 0x00000001,
		AV_JOLIET_AUTO_CONV_CRC		= 0x00000004,
		avJolietSpecialOptionIPMOffsetFirstTransfer	= 0x00001000,
		avJolietSpecialOptionIPMStopAfterSpecialFiles	= 0x00002000,
	};
}
