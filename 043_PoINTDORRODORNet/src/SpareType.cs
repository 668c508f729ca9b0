namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Enumeration of SpareType for option "-ad spare".
    /// </summary>
    public enum SpareType
    {
        /// <summary>
        /// No restriction.
        /// </summary>
        Unlimited,

        /// <summary>
        /// Set amount before publish.
        /// </summary>
        Limited,

        /// <summary>
        /// Set amount after every publish.
        /// </summary>
        Fixed
    }
}
