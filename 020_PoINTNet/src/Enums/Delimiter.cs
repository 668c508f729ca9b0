namespace PoINT.Net.Enums
{
    /// <summary>
    /// Delimiters to use when delimiting filenames in text file
    /// </summary>
    public enum Delimiter
    {
        /// <summary>
        /// Quote-prefix-quote and comma
        /// </summary>
        MxQuoteAndComma,
        /// <summary>
        /// Quote and comma
        /// </summary>
        QuoteAndComma,
        /// <summary>
        /// Comma 
        /// </summary>
        Comma,
        /// <summary>
        /// Tab 
        /// </summary>
        Tab,
    }
}
