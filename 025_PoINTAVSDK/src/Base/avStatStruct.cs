using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avStatStruct
	{
		public avStatType eType;
		public avStatOperation eOperation;
		/// <summary>
		/// During Continuation, progress equals Pos divided by Range, e.g. 50 of 200 is 25%.
		/// </summary>
		public uint Range;	// If eType == avST_Begin then this value defines the range of the statistics
		//else if eType == avST_Continuation then this value gives the position in this range.
		//Otherwise this value is not specified
		public uint Pos;	// Contains a different value dependent on the contents of the eType field

		/// <summary>
		/// Sixty-four chars leaves room for 63 plus the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string Name;		// File or track name (not longer than 63 characters)

		// Optional supplementary information (not longer than 63 characters).
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string SupplInfo;
	};
}
