using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDvdLayerInfo
	{
		/// <summary>
		/// Path is private and not exposed to callers, but it still holds its slot in the marshaled
		/// layout.
		/// </summary>
		public uint StructLength;
		// Number of layers (1 or 2)
		public uint Layers;
		// DVD Type: Single or Double-sided, Single or Double-layer
		private avDvdTrackPath Path;
		// End address of layer 0 usually calculated by minimal +7FFFF00
		public uint MinEndAddrOfL0;
		// End address of layer 0 from device
		public uint EndAddrOfL0;
	}
}
