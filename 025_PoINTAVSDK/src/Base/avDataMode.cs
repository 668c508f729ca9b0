/*
 * Track data modes; CD modes take 1 to 3 implicitly, while block sizes carry explicit codes out of
 * size order.
 */
namespace PoINT.AVSDK.Base {
	public enum avDataMode
	{
		avDM_Unknown = 0,
		avDM_CD_DigitalAudio,
		avDM_CD_DataMode1,
		avDM_CD_DataMode2,
		avDM_Block_512 = 5,
		avDM_Block_1024 = 6,
		avDM_Block_2048 = 4,
		avDM_Block_4096 = 7,
		avDM_Block_8192 = 8
	};
}
