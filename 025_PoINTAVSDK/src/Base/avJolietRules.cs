/*
 * Joliet rules: a maximum path length and avJolietSpecialOptions bits.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avJolietRules
	{
		public uint StructLength;
		public uint MaxPathLen;
		public avJolietSpecialOptions Special;
	};
}
