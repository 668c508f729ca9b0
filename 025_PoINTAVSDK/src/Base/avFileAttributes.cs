/*
 * File attribute bits; the top bit 0x80000000 needs the uint base, and a read-only hidden file
 * carries 0x3.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avFileAttributes : uint
	{
		OBJ_ATTRIBUTE_READONLY	= 0x00000001,
		OBJ_ATTRIBUTE_HIDDEN	= 0x00000002,
		OBJ_ATTRIBUTE_SYSTEM	= 0x00000004,
		OBJ_ATTRIBUTE_DIRECTORY	= 0x00000010,
		OBJ_ATTRIBUTE_ARCHIVE	= 0x00000020,
		OBJ_ATTRIBUTE_RECORDED	= 0x80000000,
	};
}
