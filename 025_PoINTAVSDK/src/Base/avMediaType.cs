/*
 * Media type codes carry explicit numbers out of declaration order: codes below 30 cover CD, DVD,
 * MO, WORM and UDO, 30 to 33 BD and 40 to 44 HD DVD, so a new member without a value would take
 * the previous value plus one.
 */
namespace PoINT.AVSDK.Base {
	//values from avMediaType
	public enum avMediaType
	{
		avMT_Unknown = 0,
		avMT_CdRom = 1,
		avMT_CdR = 2,
		avMT_CdRW = 3,
		avMT_DvdRom = 4,
		avMT_DvdR = 5,
		avMT_DvdRDLSR = 20,
		avMT_DvdRDLJR = 21,
		avMT_DvdRW = 6,
		avMT_DvdROW = 13,
		avMT_DvdRam = 7,
		avMT_DvdRamWo = 8,	//This includes DVD-RAM recordable once sector 0
		avMT_DvdPlusR = 11,
		avMT_DvdPlusRDL = 18,
		avMT_DvdPlusRW = 12,
		avMT_BdRom = 30,
		avMT_BdRSR = 31,
		avMT_BdRRR = 32,
		avMT_BdRam = 33,
		avMT_HdDvdRom = 40,
		avMT_HdDvdR = 41,
		avMT_HdDvdRam = 44,
		avMT_Mo = 9,
		avMT_Worm = 10,
		avMT_UdoRam = 22,
		avMT_UdoWo = 23
	};
}
