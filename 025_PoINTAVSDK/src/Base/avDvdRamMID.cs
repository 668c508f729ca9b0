using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDvdRamMID
	{
		public uint StructLength;							//total size of the structure
		/// <summary>
		/// Both strings hold one less character than SizeConst, since the last slot is the
		/// terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
		public string ManufacturerName;						// null terminated ASCII string containing ManufacturerName
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string SupplementaryInfo;					// supplementary information
	}
}
