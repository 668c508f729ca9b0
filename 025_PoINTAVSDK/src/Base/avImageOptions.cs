/*
 * Marshalled image settings: image type, media type, block size and capacity in megabytes.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avImageOptions
	{
		public uint StructLength;
		public avImageType Type;
		public avMediaType Media;
		public uint BlockSize;
		public uint Capacity;			// [MB]
	};
}
