/*
 * Media description record: short and long names of up to 31 and 127 characters, a drive count, a
 * features value, and block and packet sizes.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avMediaInfo
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string ShortName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string LongName;
		public uint NoOfDrives;
		public uint Features;
		public uint BlockSize;
		public uint PacketSize;
	};
}
