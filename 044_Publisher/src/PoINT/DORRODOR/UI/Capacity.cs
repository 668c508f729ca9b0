using System;

namespace PoINT.DORRODOR.UI
{
    /// <summary>
    /// Media capacity in 2K blocks.
    /// </summary>
    public enum Capacity
    {
        /// <summary>
        /// Each value counts 2048-byte blocks, so CD74 is 333000 × 2048 ≈ 682 MB.
        /// </summary>
        CD74 = 333000,
        CD80 = 359999,
        DVDMinusR14 =  716800,
        /// <summary>
        /// The -R and +R 4.7 values differ by 3392 blocks; pick the one matching the media format.
        /// </summary>
        DVDMinusR47 = 2298496,
        DVDMinusR85 = 4171712,
        DVDPlusR47  = 2295104,
        DVDPlusR85  = 4173824,
        DVDRAM26    = 1218960,
        DVDRAM47    = 2236704,
        HDDVD15_Max = 7361600,
        HDDVD15_Min = 7346240,
        /// <summary>
        /// Here MinSpare is larger than MaxSpare, as less spare area leaves more user space.
        /// </summary>
        HDDVD20_MinSpare = 9848064,
        HDDVD20_MaxSpare = 9840960,
        /// <summary>
        /// NoSpare values give more room than RecSpare because no defect-management area is
        /// reserved.
        /// </summary>
        BD25_NoSpare    = 12219392,
        BD25_RecSpare   = 11826176,
        BD50_NoSpare    = 24438784,
        BD50_RecSpare   = 23652352,
    }

	/// <summary>
	/// Supported file system types.
	/// </summary>
	/// <remarks>
	/// <block subset="none" type="note">
	/// The flags can be combined with an OR operation. The resulting value indicates
	/// the file system types that are supported by a layouter.
	/// </block>
	/// </remarks>
	[Flags]
	public enum FileSystem
	{
		/// <summary>
		/// Specifies the ISO9660 file system.
		/// </summary>
		ISO9660 = 1 << 0, 
		/// <summary>
		/// Specifies the Joliet file system.
		/// </summary>
		Joliet  = 1 << 1, 
		/// <summary>
		/// Specifies the UDF file system.
		/// </summary>
		UDF     = 1 << 2,
	}

	/// <summary>
	/// The types of media supported by the product.
	/// </summary>
	public enum MediaType
	{
		Unknown,
		CdRom,
		CdR,
		CdRW,
		DvdRom,
		DvdR,
		DvdRDLSR,
		DvdRDLJR,
		DvdRW,
		DvdROW,
		DvdRam,
		DvdRamWo,
		DvdPlusR,
		DvdPlusRDL,
		DvdPlusRW,
		BdRom,
		BdRSR,
		BdRRR,
		BdRam,
		HdDvdRom,
		HdDvdR,
		HdDvdRam,
		Mo,
		Worm,
		UdoRam,
		UdoWo,
	}

}
