namespace PoINT.Net.Enums
{
    /// <summary>
    /// SDK Version
    /// </summary>
    public enum SdkVersion
    {
        /// <summary>
        /// SdkVersion1 is 0, so an unset field reads as version 1.
        /// </summary>
        SdkVersion1,
        SdkVersion2

    }
}
