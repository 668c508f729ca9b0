namespace PoINT.AVSDK.Base {
	//values from avFileType
	public enum avFileType
	{
		avFT_MPEG = 0,
		/// <summary>
		/// Groups are spaced by thousands: 10000 DVD-Video, 20000 VCD, 30000 DVD-Audio, 50000 HD
		/// DVD.
		/// </summary>
		avFT_VMG_IFO = 10000,	//VIDEO_TS.IFO
		avFT_VMGM_VOBS = 10001,	//VIDEO_TS.VOB
		avFT_VTS_IFO = 10100,	//VTS_xx_0.IFO
		avFT_VTSM_VOBS = 10101,	//VTS_xx_0.VOB
		avFT_VTSTT_VOBS = 10102,	//VTS_xx_x.VOB
		avFT_VCD_INFO = 20000,
		avFT_VCD_ENTRIES = 20001,
		avFT_VCD_LOT = 20002,
		avFT_VCD_PSD = 20003,
		avFT_VCD_SEARCH = 20004,
		avFT_VCD_TRACKS = 20005,
		/// <summary>
		/// ITEM codes are 21000 plus the item number, e.g. ITEM1980 = 22980.
		/// </summary>
		avFT_VCD_ITEM0001 = 21001,
		avFT_VCD_ITEM0002 = 21002,
		avFT_VCD_ITEM1979 = 22979,
		avFT_VCD_ITEM1980 = 22980,
		avFT_SAMG = 30000,
		avFT_AMG_IFO = 30100,	//AUDIO_TS.IFO
		avFT_AMGM_VOBS = 30101,	//AUDIO_TS.VOB
		avFT_ASVS_IFO = 30200,	//ASVS_xx_0.IFO
		avFT_ASVOBS = 30201,	//ASVS_xx_0.VOB
		avFT_ATS_IFO = 30300,	//AOTT_xx_0.IFO
		avFT_AOTT_AOBS = 30301,	//AOTT_xx_x.AOB
		avFT_DIRECT_REC = 40000,	//File contains data accessed by device directly
		avFT_HD_VMG_IFO = 50000,	//HVDVD_TS/HV000.IFO
		avFT_HD_FP_PGC_EVOB = 50001,	//HVDVD_TS/HV000.VOB - First Play PGC menu
		avFT_HD_VMGM_EVOBS = 50002,	//HVDVD_TS/HV000_xx.VOB
		avFT_HD_VTS_IFO = 50100,	//HVDVD_TS/HVxxx_00.IFO
		avFT_HD_VTSM_EVOBS = 50101,	//HVDVD_TS/HVxxx_00.VOB
		avFT_HD_VTSTT_EVOBS = 50102,	//HVDVD_TS/HVxxx_xx.VOB
	};
}
