using System;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the operating mode for publish operations.
    /// </summary>
    [Flags]
    public enum OperatingMode
    {
        /// <summary>
        /// Operating mode is not set. Scanner station uses internal rules to find appropriate operating mode.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Publish operation using sequenziell algorithm and processing damaged media.
        /// </summary>
        SequentiellReject = 1,

        /// <summary>
        /// Publish operation using sequenziell algorithm.
        /// </summary>
        SequentiellNoReject = 2,

        /// <summary>
        /// Publish operation using individual algorithm and processing damaged media.
        /// </summary>
        IndividualReject = 4,

        /// <summary>
        /// Publish operation using individual algorithm.
        /// </summary>
        IndividualNoReject = 8,

        /// <summary>
        /// Publish operation using 3:1 individual algorithm.
        /// </summary>
        Individual3To1 = 16
    }
}
