/*
 * Minute, second and frame address, each held in a full uint.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avMSFAddr
	{
		public uint Min;
		public uint Sec;
		public uint Frame;
	};
}
