/*
 * Unicode ISO 9660 identifier strings in inline buffers whose SizeConst includes the terminator,
 * so SystemId holds at most 32 characters and the other two at most 128.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avIso9660Opt
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]	// AVDEV_MAX_VOLUME_ID+1
		public string SystemId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]	// AVDEV_MAX_PATH/2+1
		public string PublisherId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]	// AVDEV_MAX_PATH/2+1
		public string ApplicationId;
	};
}
