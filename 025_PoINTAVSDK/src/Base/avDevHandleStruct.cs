/*
 * Device handle made of a 16-character inline string field and an unmanaged pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDevHandleStruct
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string magic;
		public IntPtr p;
	};
}
