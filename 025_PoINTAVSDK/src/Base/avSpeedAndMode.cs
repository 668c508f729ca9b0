/*
 * Speed and mode record: pSpeed is an unmanaged pointer, followed by five bool flags, each
 * marshalled as a 4-byte value, and an avDiscBookType.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avSpeedAndMode
	{
		public uint StructLength;
		public IntPtr pSpeed;
		public bool Simulate;
		public bool DiscAtOnce;
		public bool BurnProof;
		public bool BurnOver;
		public bool FormatDisc;
		public avDiscBookType BookType;
	};
}
