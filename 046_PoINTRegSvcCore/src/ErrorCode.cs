namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// The error codes of a <see cref="CoreException"/>. Unknown is zero, the code of an
    /// exception built without one.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// The error could not be assigned to one of the other codes
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A parameter was refused
        /// </summary>
        BadParameter,

        /// <summary>
        /// The registration or cluster service does not run or cannot be reached
        /// </summary>
        ServiceNotRunning,

        /// <summary>
        /// The user has no permission to call this function
        /// </summary>
        PermissionDenied,

        /// <summary>
        /// The service failed internally
        /// </summary>
        InternalError,

        /// <summary>
        /// The connection to the service was closed during the call
        /// </summary>
        ConnectionClosed,

        /// <summary>
        /// The account name is not known
        /// </summary>
        UserNameNotFound,

        /// <summary>
        /// The account is already in the list
        /// </summary>
        UserAlreadyExists,

        /// <summary>
        /// The service configuration could not be changed for the account
        /// </summary>
        UserNoAccess,

        /// <summary>
        /// The user has no permission to change the rights of the account
        /// </summary>
        UserNoPermission,

        /// <summary>
        /// The right to log on as a service could not be granted to the account
        /// </summary>
        UserSetPrivilegeFailed,

        /// <summary>
        /// The account has no access to the configuration
        /// </summary>
        UserNoConfigAccess
    }
}
