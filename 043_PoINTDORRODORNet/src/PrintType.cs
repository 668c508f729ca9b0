namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Enumates the different print job types.
    /// </summary>
    public enum PrintType
    {
        /// <summary>
        /// Printing is disabled for the print job.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Documents are passed to the printer unmodified.
        /// </summary>
        Raw = 1,

        /// <summary>
        /// Advanced print job using the predefined print job template defined by DORRODOR.
        /// </summary>
        Advanced,

        /// <summary>
        /// Advanced print job using a print job template defined by the layout creator.
        /// </summary>
        UserDefined,

        /// <summary>
        /// Print job using a user specific command line.
        /// </summary>
        CommandLine
    }
}
