/*
 * Space totals plus an estimated time, all uints: total, used, new and free space.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avSpaceAndTimeInfo
	{
		public uint StructLength;
		public uint TotalSpace;
		public uint UsedSpace;
		public uint NewSpace;
		public uint FreeSpace;
		public uint EstimatedTime;
	};
}
