/*
 * Operation kinds for status reports, numbered 0 to 7 in order.
 */
namespace PoINT.AVSDK.Base {
	public enum avStatOperation
	{
		avSTO_NotSpecified,
		avSTO_Writing,
		avSTO_ScanningFile,
		avSTO_Finalising,
		avSTO_Formatting,
		avSTO_Erasing,
		avSTO_Verifying,
		avSTO_Reading
	};
}
