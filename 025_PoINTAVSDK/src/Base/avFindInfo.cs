/*
 * Unicode search result record: attributes, three avFileTime stamps, a split 64-bit size, and
 * inline names of up to 259 and 13 characters.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avFindInfo
	{
		public uint dwFileAttributes;
		public avFileTime ftCreationTime;
		public avFileTime ftLastAccessTime;
		public avFileTime ftLastWriteTime;
		/// <summary>
		/// The full size is nFileSizeHigh times 2^32 plus nFileSizeLow; high 1 with low 0 means
		/// 4294967296 bytes.
		/// </summary>
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		public uint dwReserved0;
		public uint dwReserved1;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public string cAlternateFileName;
	};
}
