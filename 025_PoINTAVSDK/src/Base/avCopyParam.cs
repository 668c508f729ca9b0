using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avCopyParam
	{
		public uint StructLength;
		/// <summary>
		/// One flag per CD track; index 0 stands for track 1 only if the engine counts that way, so
		/// keep exactly 100 entries.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]	// maximum number of tracks on CD
		public bool[] Tracks;
		public bool IgnoreReadErrors;
	};
}
