/*
 * Unicode volume attribute record holding a volume ID of at most 32 characters in an inline
 * buffer.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avVolumeAttr
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
		public string VolumeId;
	};
}
