/*
 * UDF option bits; 0x1, 0x4, 0x1000 and 0x2000 match the ISO and Joliet options, while 0x2 and
 * 0x100 are UDF-only.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avUdfSpecialOptions : uint
	{
		AV_UDF_ENAB_AUTO_CONV	= 0x00000001,
		AV_UDF_CASE_SENSITIVE	= 0x00000002,
		AV_UDF_AUTO_CONV_CRC	= 0x00000004,
		AV_UDF_FORCE_BDAV_ORDER	= 0x00000100,
		avUdfSpecialOptionIPMOffsetFirstTransfer	= 0x00001000,
		avUdfSpecialOptionIPMStopAfterSpecialFiles	= 0x00002000
	};
}
