using System;

namespace PoINT.Net.Flags
{
	/// <summary>
	/// Bit mask specifying what types of medias are allowed.
	/// </summary>
	[Flags]
	public enum MediaTypes :	ulong
	{
		/// <summary>
		/// The enum is based on ulong. Media kinds take the low bits, and RecordedDisc is bit 31
		/// (0x80000000), set apart from them.
		/// </summary>
		Unknown		= 0,
		CD_R		= 0x0000000000000001,
		DVD_R		= 0x0000000000000002,
		DVD_PLUS_R	= 0x0000000000000004,
		DVD_R_DL	= 0x0000000000000008,
		DVD_PLUS_R_DL = 0x0000000000000010,
		BD_RSR		= 0x0000000000000020,
		BD_RAM		= 0x0000000000000040,
		HDDVD_R		= 0x0000000000000080,
		/// <summary>
		/// A check for a media kind should mask out this bit first, since it does not name a media
		/// kind.
		/// </summary>
		RecordedDisc	=  0x0000000080000000
	}
}
