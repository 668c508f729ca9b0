namespace PoINT.Net.Enums
{
    /// <summary>
    /// Values for defect management settings
    /// </summary>
    public enum DefectManagement
    {
        /// <summary>
        /// Undefined, so system default value will be used
        /// </summary>
        Undefined,
        /// <summary>
        /// Defect measurement disabled
        /// </summary>
        Off,
        /// <summary>
        /// Defect measurement enabled
        /// </summary>
        On,
    }
}
