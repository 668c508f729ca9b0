/*
 * Marshalled spare-sector counts: total spares, spares used, and primary and grown counts.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDefectsInfo
	{
		public uint StructLength;
		public uint SpareSectors;
		public uint SpareUsed;
		public uint SparePrimary;
		public uint SpareGrown;
	};
}
