/*
 * Native layout of volume set attributes with Unicode strings; VolumeSetId keeps at most 128
 * characters plus a terminator.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avVolumeSetAttr
	{
		public uint StructLength;
		public uint VolumeSetSize;
		public uint VolumeSetSequenceNo;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]	// AVDEV_MAX_PATH/2+1
		public string VolumeSetId;
	};
}
