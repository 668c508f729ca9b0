/*
 * Copy descriptor for native calls: inline path and file name buffers of up to 1023 and 255
 * characters, then disc media, capacity in megabytes, track and session counts, and a private
 * reserved block.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avCopyDesc
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Path;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string FileName;

		public avMediaType DiscMedia;
		public uint DiscCapacity;		// [MB]
		public uint DiscTracks;
		public uint DiscSessions;
		// Reserved for future use, do not use!	
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65536)]
		private string Reserved;
	};
}
