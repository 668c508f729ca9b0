using System;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Bit flags, so rights combine, e.g. Connect | Start = 0x11. A new right needs the next unused
    /// power of two, 0x0040.
    /// </summary>
    [Flags]
    public enum UserRights
    {
        /// <summary>
        /// The user permissions are not set
        /// </summary>
        NotSet  = 0,

        /// <summary>
        /// The user is granted the connect permission
        /// </summary>
        Connect = 0x0001,

        /// <summary>
        /// The user is granted the add permission
        /// </summary>
        Add     = 0x0002,

        /// <summary>
        /// The user is granted the delete permission
        /// </summary>
        Delete  = 0x0004,

        /// <summary>
        /// The user is granted the modify permission
        /// </summary>
        Modify  = 0x0008,

        /// <summary>
        /// The user is granted the start permission
        /// </summary>
        Start   = 0x0010,

        /// <summary>
        /// The user is granted the stop permission
        /// </summary>
        Stop    = 0x0020
    }
}
