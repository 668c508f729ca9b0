using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avDiscInfo
	{
		public uint StructLength;
		public avMediaType	Media;				// Recordable media type
		public avDiscType	Type;				// Empty, single or multi-session disc
		public uint			FirstTrack;			// First track number in writable track area
		public uint			LastTrack;			// Last track number in writable track area
		public uint			Sessions;			// Number of existing sessions
		public bool			SessionOpen;		// Is there an open session on the disc?
		/// <summary>
		/// FreeSpace and Capacity are in kilobytes, so 4590000 KB is about 4.4 GB.
		/// </summary>
		public uint			FreeSpace;			// [KB] Free space on disc
		public uint			Capacity;			// [KB] Capacity of the writable area of disc
		/// <summary>
		/// A bit field, not a count; each set bit is one selectable speed.
		/// </summary>
		public uint			PossibleSpeeds;		// Bit field of speeds supported by drive and media
		public uint			CurrentSpeed;		// Currently selected speed
		public bool			SimulationOn;		// Is simulation switched on?
		/// <summary>
		/// Holds avFileSystems flags, e.g. 0x0A means ISO and UDF.
		/// </summary>
		public uint			FileSystems;		// File systems active on this disc
		public bool			CopyProtected;		// Disc contains protected data?
		public avExtDiscType ExtType;			// special CD extensions
	};
}
