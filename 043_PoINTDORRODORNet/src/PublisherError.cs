namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the result of a publish operation.
    /// </summary>
    public enum PublisherError
    {
        /// <summary>
        /// Default value for an undefined result. Should never happen.
        /// </summary>
        NotSet,

        /// <summary>
        /// The publish operation has been successfully finished.
        /// </summary>
        Sent,

        /// <summary>
        /// The publish operation has been finished, but the media was rejected by one of the critical media sensors.
        /// </summary>
        Rejected,

        /// <summary>
        /// The application is about to terminate. The publisher is no longer available.
        /// </summary>
        Terminating,

        /// <summary>
        /// The publisher is not ready for a new publish operation. E.g. if the scanner bin was not cleared since the task is not finished.
        /// </summary>
        NotReady,

        /// <summary>
        /// A publish operation is already in progress.
        /// </summary>
        Processing,

        /// <summary>
        /// The job is already in $SCIDOCRT_HOME/jobs.finished and thus cannot be processed
        /// </summary>
        Finished,

        /// <summary>
        /// A general failure. Please review logging for more details.
        /// </summary>
        Failure,

        /// <summary>
        /// Publish operation failed because the caller does not have sufficient permission.
        /// </summary>
        NoPermission,

        /// <summary>
        /// Publish operation failed because there are no licences left.
        /// </summary>
        NoLicense,

        /// <summary>
        /// Publish operation failed because the SDK client and the SDK publisher have different protocol versions.
        /// </summary>
        IncompatibleProtocol,

        /// <summary>
        /// Publish operation failed because the distribution media are not supported of the publisher.
        /// </summary>
        MediaModeError,

        /// <summary>
        /// Publish operation failed because the publisher has been occupied.
        /// </summary>
        JobBusy,

        /// <summary>
        /// No PUW server could be found. This is a communication error.
        /// </summary>
        NoSuitableServer = 1000,

        /// <summary>
        /// Publish operation failed because the file transfer from client to server has been failed.
        /// </summary>
        FileTransferFailed,

        /// <summary>
        /// Publish operation failed because it could not connect to PoINT Server (TCP error).
        /// </summary>
        ConnectionFailed,

        /// <summary>
        /// Publish operation failed because the provided username has not been configured in PoINT Server security data.
        /// </summary>
        AccessDenied,

        /// <summary>
        /// Publish operation failed because a given job has not been found.
        /// </summary>
        JobNotFound,

        /// <summary>
        /// Publish operation failed because the identification process has been failed.
        /// </summary>
        IdentificationFailed,

        /// <summary>
        /// Publish operation failed because the DORRODOR server has not been identified.
        /// </summary>
        BadServer,

        /// <summary>
        /// Publish operation failed because a given parameter has previously been out of range.
        /// </summary>
        BadParam,

        /// <summary>
        /// Publish operation failed because the passord does not match with the username.
        /// </summary>
        BadCredentials,

        /// <summary>
        /// Server sent error during execution.
        /// </summary>
        Internal,

        /// <summary>
        /// The server did not answer in time, e.g. an added job did not show up in its queue.
        /// </summary>
        NoResponse
    }
}
