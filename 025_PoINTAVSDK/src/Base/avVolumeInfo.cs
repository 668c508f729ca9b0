/*
 * Unicode volume details: set size and sequence number, a set ID of up to 128 characters, a volume
 * ID of up to 32, and an avFileSystems mask such as 0x8 for UDF only.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avVolumeInfo
	{
		public uint StructLength;
		public uint VolumeSetSize;
		public uint VolumeSetSequenceNo;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]	// AVDEV_MAX_PATH/2+1
		public string VolumeSetId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]		//AVDEV_MAX_VOLUME_ID+1
		public string VolumeId;
		public uint FileSystems;	//mask of avFileSystems
	};
}
