/*
 * Selector for avSpecialInfo.Type; codes are spaced apart, from 1 for ATIP to 600 for BD.
 */
namespace PoINT.AVSDK.Base {
	public enum avSiType
	{
		avSI_CD_ATIP = 1,
		avSI_DVD_LAYER_INFO = 50,
		avSI_DVDMINUS_MID = 100,
		avSI_DVDPLUS_MID = 200,
		avSI_DVDRAM_MID = 300,
		avSI_HDDVD_MID = 400,
		avSI_HDDVDRAM_MID = 500,
		avSI_BD_MID = 600
	};
}
