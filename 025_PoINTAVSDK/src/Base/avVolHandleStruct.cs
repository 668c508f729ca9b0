/*
 * Volume handle with a 16-character inline string field and a pointer, laid out like
 * avDevHandleStruct.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avVolHandleStruct
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string magic;
		public IntPtr p;
	};
}
