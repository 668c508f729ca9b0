using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avTrackInfo
	{
		public uint StructLength;
		public avDataMode Mode;						// Data or non-data, mode of data, sector length
		public avTrackStatus Status;				// incremental tracks always have Formatted status
		/// <summary>
		/// A bit field, not a count.
		/// </summary>
		public uint Control;						// SCMS bit and ADULT FLAG bit
		public uint Session;						// CD only. Tracks of a DVD will always return 1.
		public avMSFAddr AbsStartAddr;				// Absolute address of first sector in (absolute) min:sec:frm format
		/// <summary>
		/// Relative to the first writable address, unlike AbsStartAddr.
		/// </summary>
		public uint LogStartAddr;					// Address of this track relative to the first writable address
		public uint Length;							// First write address always counts as block 0 on DVD-R
	};
}
