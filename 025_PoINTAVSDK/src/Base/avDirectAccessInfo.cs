using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDirectAccessInfo
	{
		public uint StructLength;
		/// <summary>
		/// Total bytes are BlockSize times NoOfBlocks, e.g. 2048 × 1000 = 2048000.
		/// </summary>
		public uint BlockSize;		// size of a block of user data in bytes
		public uint NoOfBlocks;		// total number of blocks
		/// <summary>
		/// PacketSize counts blocks, not bytes.
		/// </summary>
		public uint PacketSize;		// size of a packet in blocks
		public bool PacketForced;	// Is write access enforced to be done in packets?
	};
}
