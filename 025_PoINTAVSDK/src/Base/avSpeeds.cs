using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avSpeeds
	{
		public uint StructLength;
		public avRotCtrl DefRotCtrl;
		public uint CurSpeed;			// [m] Current speed is only assured before a disc is opened.
		public uint NumSpeeds;
		/// <summary>
		/// Only the first NumSpeeds of the 16 entries are valid.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public avSpeed[] Speeds;
	};
}
