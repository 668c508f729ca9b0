/*
 * Volume options fixed at 364 bytes: length, avVolFormat, then a nested HDDVD block.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, Size = 364)]
	public struct avVolOptions_HDDVD
	{
		public uint StructLength;
		public avVolFormat Format;
		public HDDVD FSO;
	};
}
