namespace PoINT.Net.Enums
{
    /// <summary>
    /// OIRequestCodes for enum OperatorRequest
    /// </summary>
    public enum OIRequestCode
    {
        /// <summary>
        /// No operator intervention required
        /// </summary>
        NoInterventionRequired,
        /// <summary>
        /// Input bin is empty
        /// </summary>
        InputBinEmpty,
        /// <summary>
        /// Irrecoverable error
        /// </summary>
        IrrecoverableError,
        /// <summary>
        /// Recoverable error. Retry the operation
        /// </summary>
        RecoverableError,
        /// <summary>
        /// Error in printer, pls. fix the error and hit retry
        /// </summary>
        PrinterError,
        /// <summary>
        /// Recording of the job stopped, do something and hit retry
        /// </summary>
        ProcessingStopped,
        /// <summary>
        /// Output bin is full, replace with empty and press retry
        /// </summary>
        OutputBinFull,
        /// <summary>
        /// Sorter Bin is full, replace with empty and press retry
        /// </summary>
        SorterBinFull,
        /// <summary>
        /// Reject bin is full, replace with empty and press retry
        /// </summary>
        RejectBinFull,
        /// <summary>
        /// Printer is out of ink. Replace ink drums and press retry
        /// </summary>
        PrinterOutOfInk,
        /// <summary>
        /// Printer is open or ouput bin is open
        /// </summary>
        DoorIsOpen
    }
}
