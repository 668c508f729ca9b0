/*
 * License record with inline product and license key strings of up to 31 and 63 characters.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avLicenseInfo
	{
		public uint StructLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string ProductKey;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string LicenseKey;
	};
}
