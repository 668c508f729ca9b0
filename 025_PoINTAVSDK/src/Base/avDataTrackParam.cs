/*
 * Data track record whose native size is fixed at 552 bytes: image header and sector sizes, data
 * mode, ISRC text, gap and track lengths, copy flags, then a nested DataTrack block.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, Size = 552)]
	public struct avDataTrackParam
	{
		public uint StructLength;
		public bool ImageRecognized;
		public uint HeaderSize;
		public avDataMode Mode;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public string Isrc;
		public uint SectorSize;
		public uint PreGapLength;
		public bool PreGapInFile;
		public uint TrackLength;
		public uint PostGapLength;
		public bool CopyProtection;
		public bool Copy2ndGen;
		public DataTrack TP;
	};
}
