namespace PoINT.Net.Enums
{
    /// <summary>
    /// Result of a simulation
    /// </summary>
    public enum JobForecast
    {
        /// <summary>
        /// No error, the job can be printed if all needed media are present
        /// </summary>
        NoError,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        ServerNotOperable,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        NoOperableRecorder,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        NoOperablePrinter,
        /// <summary>
        /// No adequate autoloader is present that can process a disc (in this 
        /// job) at the given time.
        /// </summary>
        NoAppropriateRecorder,
        /// <summary>
        /// No adequate autoloader is present that can process a disc (in this 
        /// job) at the given time.
        /// </summary>
        NoAppropriatePrinter,
        /// <summary>
        /// No adequate autoloader is present that can process a disc (in this 
        /// job) at the given time.
        /// </summary>
        NoAppropriateBin,
        /// <summary>
        /// No adequate autoloader is present that can process a disc (in this 
        /// job) at the given time.
        /// </summary>
        NoAppropriateMedia,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        OutOfMedia,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        OutOfPrinterInk,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        OutputBinFull,
        /// <summary>
        /// NIL - currently not supported
        /// </summary>
        RejectBinFull
    }
}
