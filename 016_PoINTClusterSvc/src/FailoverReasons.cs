using System;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Bit flags: several reasons can be combined, e.g. OutOfInk | ConnectionLost = 0x6. NotSet (0)
    /// must be checked with equality, because HasFlag(NotSet) is always true.
    /// </summary>
    [Flags]
    public enum FailoverReasons
    {
        /// <summary>
        /// There's no reason defined
        /// </summary>
        NotSet = 0x00000000,
        
        /// <summary>
        /// There's a bin in the device empty or full
        /// </summary>
        BinEmptyOrFull = 0x00000001,

        /// <summary>
        /// The device is out of ink for at least one printer
        /// </summary>
        OutOfInk = 0x00000002,

        /// <summary>
        /// There's no connection to the device
        /// </summary>
        ConnectionLost = 0x00000004,

        /// <summary>
        /// The device is stopped for any other reason
        /// </summary>
        DeviceStopped = 0x00000008
    }
}
