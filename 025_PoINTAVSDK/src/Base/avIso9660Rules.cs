/*
 * ISO 9660 naming rules: level, character set, depth and path limits, avISOSpecialOptions bits,
 * then length limits for file and directory names, extensions and identifiers.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avIso9660Rules
	{
		public uint StructLength;
		public avIso9660Level Level;
		public avIso9660CharSet CharSet;
		public uint MaxDirLevel;
		public uint MaxPathLen;
		public avISOSpecialOptions Special;
		public uint MaxFileNameLen;
		public uint MaxFileExtLen;
		public uint MaxFileIdLen;
		public uint MaxDirNameLen;
		public uint MaxDirExtLen;
		public uint MaxDirIdLen;
	};
}
