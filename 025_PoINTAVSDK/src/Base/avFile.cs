/*
 * Unicode file record: a length, an avFileType tag, and a 1024-character inline name that holds at
 * most 1023 characters plus the terminator.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avFile
	{
		public uint StructLength;
		public avFileType FileType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string		FileName;	// use AVDEV_MAX_PATH to allocate this buffer
	};
}
