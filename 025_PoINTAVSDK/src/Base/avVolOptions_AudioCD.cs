/*
 * Volume options fixed at 364 bytes: length, avVolFormat, then a nested AudioCD block.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, Size = 364)]
	public struct avVolOptions_AudioCD
	{
		public uint StructLength;
		public avVolFormat Format;
		public AudioCD FSO;
	};
}
