namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the possible OperatorIntervention requests.
    /// </summary>
    public enum OIRequestCode
    {
        /// <summary>
        /// No operator intervention necessary.
        /// </summary>
        NoInterventionRequired,

        /// <summary>
        /// Input bin is empty. Load media.
        /// </summary>
        InputBinEmpty,

        /// <summary>
        /// Job has been canceled because of a serious error.
        /// </summary>
        IrrecoverableError,

        /// <summary>
        /// Job has been temporarily suspended. Remove media from output/sorter/reject bin.
        /// </summary>
        RecoverableError,

        /// <summary>
        /// Job has been temporarily suspended because the printer is busy.
        /// </summary>
        PrinterError,

        /// <summary>
        /// Job has been temporarily suspended.
        /// </summary>
        ProcessingStopped,

        /// <summary>
        /// Output bin is full. Empty bin.
        /// </summary>
        OutputBinFull,

        /// <summary>
        /// Sorter bin is full. Empty bin.
        /// </summary>
        SorterBinFull,

        /// <summary>
        /// Reject bin is full. Empty bin.
        /// </summary>
        RejectBinFull,

        /// <summary>
        /// The printer is out of ink or print ribbon. Change supply and
        /// remove printed media from output/sorter/reject bin.
        /// </summary>
        PrinterOutOfInk,

        /// <summary>
        /// Printer's door is open. Close it.
        /// </summary>
        DoorIsOpen
    }
}
