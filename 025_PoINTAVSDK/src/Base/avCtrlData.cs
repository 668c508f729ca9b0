/*
 * Marshalled record carrying a length field and a set of avCtrlDataState bits.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avCtrlData
	{
		public uint StructLength;
		public avCtrlDataState State;//values from avCtrlDataState
	};
}
