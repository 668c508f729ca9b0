/*
 * Object details: avFileAttributes bits, three avFileTime stamps, a block address and a 64-bit
 * size.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avObjectInfo
	{
		public uint StructLength;
		public avFileAttributes Attributes;
		public avFileTime CreationTime;
		public avFileTime LastAccessTime;
		public avFileTime LastWriteTime;
		public uint BlockAddress;
		public ulong Size;
	};
}
