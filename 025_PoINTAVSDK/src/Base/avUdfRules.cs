/*
 * UDF settings: avUdfSpecialOptions bits, a revision code, partition type and flags, and one
 * partition parameter.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avUdfRules
	{
		public uint StructLength;
		public avUdfSpecialOptions Special;
		public avUdfRevision Revision;
		public avUdfPartitionType PartitionType;
		public avUdfPartitionFlags PartitionFlags;
		public uint PartitionParam;
	};
}
