using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDvdMinusMID
	{
		public uint StructLength;				//total size of the structure
		/// <summary>
		/// Nineteen chars hold the combined manufacturer and media ID plus terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
		public string ManufacturerID;			//ManufacturerID$MediaID (DVD-R|DVD-RW|DVD-R DL)
	}
}
