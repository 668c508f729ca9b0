using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDvdPlusMID
	{
		/// <summary>
		/// The field sizes allow eight manufacturer and three media type characters, each plus a
		/// zero byte.
		/// </summary>
		public uint 	StructLength;				// Mandatory field - Set to the length of this struct
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
		public string	ManufacturerID;				// 8 character ASCII string terminated by zero byte
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
		public string	MediaTypeID;				// 3 character ASCII string terminated by zero byte
	}
}
