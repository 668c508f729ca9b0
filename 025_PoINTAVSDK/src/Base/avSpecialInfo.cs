using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	/// <summary>
	/// Record tagged by an avSiType, with two uint parameters and an unmanaged info pointer
	/// marshalled by hand.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct avSpecialInfo
	{
		public uint StructLength;
		public avSiType Type;
		public uint Param0;
		public uint Param1;
		public IntPtr pInfo;
	};
}
