using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	/// <summary>
	/// Fixed at 24 bytes; the private fields and padding must keep that total.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct avRecOptions
	{
		public uint StructLength;
		public avVerify		VeriMode;				// Write verify mode
		/// <summary>
		/// Both speeds are private, so callers leave them at zero.
		/// </summary>
		private byte		VeriAudioSpeed;			// (1-50) Compare speed in CD-DA audio sectors (m)
		private byte		VeriDataSpeed;			// (1-50) Compare speed in other sectors (m)
		/// <summary>
		/// Must be zero; it pads the two speed bytes out to a 4-byte boundary.
		/// </summary>
		private short		reserved;				// Has to be set to zero for padding
		private bool		VeriSkipCdAudioTracks;	// Do not verify CD-audio track types
		private bool		VeriNoCdMode2Form2;		// Do not verify sectors of CD-ROM Mode 2 Form 2
		private bool		UpdateLastAccessTime;	// Do not update access time of CD-Rom
	};
}
