/*
 * Module identification record of four inline strings with room for 63, 63, 31 and 16 characters
 * plus terminators; unlike the length-tagged records it has no StructLength field.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avModuleInfo
	{
		///<summary>Zero-terminated string</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string CopyrightID;
		///<summary>Zero-terminated string</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string ModuleID;
		///<summary>Zero-terminated string</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string VersionID;
		///<summary>Zero-terminated string</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string SerialNumber;
	};
}
