using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	/// <summary>
	/// A class, so it is passed to the engine as a pointer without ref.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class avReadOptions
	{
		public uint StructLength;
		public bool ReadQChannel;		// Read the Q sub-channel of audio tracks
		public bool ReadPauses;			// Read the pauses between audio tracks
		public byte DataSpeed;			// [m] Read speed of data tracks, 0 == maximum
		public byte AudioSpeed;			// [m] Read speed of audio tracks, 0 == maximum
	};
}
