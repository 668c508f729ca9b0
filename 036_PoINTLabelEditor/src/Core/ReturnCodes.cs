namespace PoINT.LabelEditor.Core {
    /// <summary>
    /// Return codes from the demo program
    /// </summary>
    public enum ReturnCodes
    {
        /// <summary>
        /// Successful completion
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Unknown error occurred.
        /// </summary>
        Internal = 17,
      
        /// <summary>
        /// The specified file was in a wrong format.
        /// </summary>
        FileIllegalFormat = 18,
      
        /// <summary>
        /// The specified file was not found.
        /// </summary>
        FileNotFound = 32,
      
        /// <summary>
        /// The specified file could not be opened for specified mode.
        /// </summary>
        FileAccess = 33,
      
        /// <summary>
        /// File contained variable fields and static override was requested.
        /// </summary>
        FileNotStatic = 38,
      
        /// <summary>
        /// The command line arguments conflict each other.
        /// </summary>
        InvalidCommandLine = 23,
      
        /// <summary>
        /// An argument was out of valid range.
        /// </summary>
        InvalidArgument = 24,

        /// <summary>
        /// The specified printer was not found.
        /// </summary>
        PrinterNotFound = 27
    };
}
