/*
 * ISO 9660 option bits carried in avIso9660Rules.Special; they combine, so both omit options
 * together yield 0x30.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avISOSpecialOptions : uint
	{
		AV_ISO_ENAB_AUTO_CONV	= 0x00000001,
		AV_ISO_AUTO_CONV_CRC	= 0x00000004,
		AV_ISO_OMIT_DOT			= 0x00000010,
		AV_ISO_OMIT_VERSION		= 0x00000020,
		avISOSpecialOptionIPMOffsetFirstTransfer	= 0x00001000,
		avISOSpecialOptionIPMStopAfterSpecialFiles	= 0x00002000,
	};
}
