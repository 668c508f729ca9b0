using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avSpeed
	{
		public uint StructLength;
		/// <summary>
		/// Speeds are multipliers and may be odd, such as 5.
		/// </summary>
		public uint WriteSpeed;				// [m]	These speeds may have odd multiplier-values (e.g. 5)
		public uint ReadSpeed;				// [m]
		public uint Capacity;				// [MB]
		public avRotCtrl RotCtrl;
	};
}
