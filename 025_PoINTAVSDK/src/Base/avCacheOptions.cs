/*
 * Marshalled record holding its own length and a cache size in kilobytes.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential)]
	public struct avCacheOptions
	{
		public uint StructLength;
		public uint CacheSize;			//[KB]
	};
}
