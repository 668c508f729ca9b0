/*
 * Two 32-bit halves of a 64-bit file time, low word first, so the value is high shifted left 32
 * plus low.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avFileTime
	{
		public uint dwLowDateTime;
		public uint dwHighDateTime;
	};
}
