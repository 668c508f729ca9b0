/*
 * Error codes for operator intervention. They start at NotSet = -1, so NoError is 0 and the later
 * members count up from there.
 */
namespace PoINT.Net.Enums
{
	/// <summary>
	/// Execution error values used in StatusInfo
	/// </summary>
	public enum OIErrorCode
	{
		/// <summary>
		/// The negative value keeps an unset code apart from the zero NoError.
		/// </summary>
		NotSet = -1,
		NoError,
		NoAccess,
		CommunicationError,
		DiscLost,
		GripperEmpty,
		GripperFill,
		GrabFromRecorderFailed,
		GrabFromPrinterFailed,
		GrabFromBinFailed,
		DropToRecorderFailed,
		DropToPrinterFailed,
		DropToBinFailed,
		PrinterMisaligned,
		MultipleDiscsInRecorder,
		MultipleDiscsInPrinter,
		PrinterError,
		ManualRemoveSpareDiscsRequired,
		ResourceSoftwareError,
		Cancelled,
		NoOperatableRecorder,
		NoOperatablePrinter
	}
}
