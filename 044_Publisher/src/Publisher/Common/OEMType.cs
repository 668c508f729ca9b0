namespace Publisher.Common
{
    /// <summary>
    /// OEM-types which influence the product's behavior.
    /// </summary>
    public enum OEMType
    {
        /// <summary>
        /// Default.
        /// </summary>
        PoINT   = 0,
        /// <summary>
        /// Pelbevan specific behavior.
        /// </summary>
        Pelbevan    = 1,
        /// <summary>
        /// Torlafen specific behavior.
        /// </summary>
        Torlafen = 2,
        /// <summary>
        /// Siemens specific behavior.
        /// </summary>
        Siemens = 3
    }
}
