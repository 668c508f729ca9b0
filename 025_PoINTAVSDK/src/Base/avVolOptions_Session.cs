/*
 * Volume options fixed at 364 bytes: length, avVolFormat, then a nested Session block.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, Size = 364)]
	public struct avVolOptions_Session
	{
		public uint StructLength;
		public avVolFormat Format;
		public Session FSO;
	};
}
