namespace PoINT.Net.Enums
{
    /// <summary>
    /// Print type used with PrintInfo
    /// </summary>
    public enum PrintType
    {
        /// <summary>
        /// No printing
        /// </summary>
        Off,
        /// <summary>
        /// Raw print data
        /// </summary>
        Raw,
        /// <summary>
        /// Use BarTender to print labels
        /// </summary>
        BarTender,
        /// <summary>
        /// Print with user defined application
        /// </summary>
        UserDefined,
        /// <summary>
        /// Start application with a user-defined command line
        /// </summary>
        CommandLine,
    }
}
