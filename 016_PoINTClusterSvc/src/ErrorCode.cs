namespace PoINT.ClusterSvc
{
    /// <summary>
    /// NoPermission takes the implicit value 1; adding members ahead of it would shift that value.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// No error code is set
        /// </summary>
        NoError = 0,

        /// <summary>
        /// The user has no permission to call this function
        /// </summary>
        NoPermission
    }
}
