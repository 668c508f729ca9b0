/*
 * Packet record: packet size, end address and length, each a uint.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avPacketInfo
	{
		public uint StructLength;
		public uint PacketSize;
		public uint PacketEndAddr;
		public uint PacketLength;
	};
}
