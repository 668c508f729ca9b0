namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the protocol version to use during publish operations.
    /// </summary>
    public enum SdkVersion
    {
        /// <summary>
        /// SDK commands version 1.x.
        /// </summary>
        SdkVersion1,

        /// <summary>
        /// SDK commands version 2.x.
        /// </summary>
        SdkVersion2
    }
}
