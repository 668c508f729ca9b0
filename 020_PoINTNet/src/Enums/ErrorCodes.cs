namespace PoINT.Net.Enums
{
    /// <summary>
    /// Error codes used in ServerInfo
    /// </summary>
    public enum ErrorCodes
    {
        /// <summary>
        /// No error code set
        /// </summary>
        NotSet,
        /// <summary>
        /// Operation went by fine
        /// </summary>
        Sent, 
        /// <summary>
        /// The request was rejected by the server
        /// </summary>
        Rejected,
        /// <summary>
        /// The server is terminating
        /// </summary>
        Terminating,
        /// <summary>
        /// No adequate autoloader is present that can process a disc (in this 
        /// job) at the given time
        /// </summary>
        NotReady,
        /// <summary>
        /// The server is busy processing other jobs
        /// </summary>
        Processing, 
        /// <summary>
        ///	The operation has finished
        /// </summary>
        Finished,
        /// <summary>
        /// The operation has failed
        /// </summary>
        Failure, 
        /// <summary>
        /// The user has no permission to submit jobs to the server
        /// </summary>
        NoPermission, 
        /// <summary>
        /// The user has no adequate license for the requested operation(s)
        /// </summary>
        NoLicense, 
        /// <summary>
        /// Incompatible version of the protocol
        /// </summary>
        IncompatibleProtocol, 
        /// <summary>
        ///	Wrong job can be processed for the inserted disc
        /// </summary>
        MediaModeError, 
        /// <summary>
        /// There is a job being recorded on the requested device resource
        /// </summary>
        JobBusy,
        /// <summary>
        /// There is no server that can execute the job
        /// </summary>
        NoSuitableServer = 1000,
        /// <summary>
        /// The file transfer failed
        /// </summary>
        FileTransferFailed,
        /// <summary>
        /// Access denied
        /// </summary>
        AccessDenied,
        /// <summary>
        /// Job not found
        /// </summary>
        JobNotFound,
        /// <summary>
        /// Identification failed
        /// </summary>
        IdentificationFailed,
        /// <summary>
        /// Bad server
        /// </summary>
        BadServer,
        /// <summary>
        /// Bad parameter
        /// </summary>
        BadParam,
        /// <summary>
        /// Internal error
        /// </summary>
        Internal,
        /// <summary>
        /// The server belongs to a cluster; connect to the cluster server named in the exception
        /// </summary>
        ClusterServerAvailable
    }
}
