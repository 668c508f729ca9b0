/*
 * Sequential record of a media identification: inline manufacturer and media-type strings of up to
 * 6 and 3 characters, then production year, month and revision.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avBdMID
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
		public string ManufacturerID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
		public string MediaTypeID;
		public ushort ProductYear;
		public char ProductMonth;     // '01' through '12'
		public char ProductRevisionNo;	//'00' through '99'
	};
}
