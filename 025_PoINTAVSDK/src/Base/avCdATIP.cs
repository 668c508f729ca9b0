using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
// This struct can be used to get ATIP (Absolute Time In Pre-groove) Information.
// more infos inside mmc-3 documentation in the Section 'ReadTOC/PMA/ATIP' see T10/1363-D revision 9 page 242
	[StructLayout(LayoutKind.Sequential)]
	public struct avCdATIP
	{
		/// <summary>
		/// Data holds 28 raw ATIP bytes; nData tells how many of them are valid.
		/// </summary>
		public uint StructLength;
		public uint nData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 28, ArraySubType = UnmanagedType.U1)]
		public byte[] Data;
	}
}
