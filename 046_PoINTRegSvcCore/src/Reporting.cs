using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using ClusterAdminException = PoINT.ClusterSvc.ClusterAdminException;
using RegSvcException = PoINT.RegSvc.RegSvcException;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Turns the errors of the calls to the registration and cluster service into
    /// <see cref="CoreException"/>s.
    /// </summary>
    internal class Reporting
    {
        /// <summary>
        /// Private constructor. The class provides only static methods.
        /// </summary>
        private Reporting()
        {
        }

        /// <summary>
        /// Throws the supplied exception as a <see cref="CoreException"/> with the matching
        /// <see cref="ErrorCode"/>. A <see cref="CoreException"/> is thrown as it is.
        /// </summary>
        /// <param name="ex">The exception of a call to a service.</param>
        /// <exception cref="CoreException">Always.</exception>
        internal static void EvaluateAndRethrowException(Exception ex)
        {
            if (ex is CoreException)
            {
                throw ex;
            }

            // The transports wrap the socket error in an IOException or RemotingException
            // when they keep it at all.
            SocketException socketException = ex as SocketException;
            if (socketException == null && (ex is IOException || ex is RemotingException))
            {
                socketException = ex.InnerException as SocketException;
            }
            if (socketException != null)
            {
                throw new CoreException(MapSocketError(socketException.SocketErrorCode),
                    socketException.SocketErrorCode);
            }

            // Mono's tcp channel reports a refused or failed connection and an unknown object as
            // a RemotingException without the socket error: the service cannot be reached.
            if (ex is RemotingException)
            {
                throw new CoreException(ErrorCode.ServiceNotRunning, ex);
            }

            ClusterAdminException clusterAdminException = ex as ClusterAdminException;
            if (clusterAdminException != null)
            {
                throw new CoreException(MapClusterErrorCode(clusterAdminException.ErrorCode), ex);
            }

            RegSvcException regSvcException = ex as RegSvcException;
            if (regSvcException != null)
            {
                throw new CoreException(MapRegSvcErrorCode(regSvcException.ErrorCode), ex);
            }

            if (ex is ArgumentException)
            {
                throw new CoreException(ErrorCode.BadParameter, ex);
            }

            throw new CoreException(ErrorCode.Unknown, ex);
        }

        /// <summary>
        /// Maps a socket error to an <see cref="ErrorCode"/>.
        /// </summary>
        /// <param name="socketError">The socket error.</param>
        /// <returns>The matching error code.</returns>
        private static ErrorCode MapSocketError(SocketError socketError)
        {
            ErrorCode errorCode = ErrorCode.InternalError;
            switch (socketError)
            {
                case SocketError.ConnectionRefused:
                case SocketError.TimedOut:
                    errorCode = ErrorCode.ServiceNotRunning;
                    break;
                case SocketError.ConnectionReset:
                case SocketError.ConnectionAborted:
                case SocketError.Shutdown:
                    errorCode = ErrorCode.ConnectionClosed;
                    break;
            }
            return errorCode;
        }

        /// <summary>
        /// Maps an error code of the cluster service to an <see cref="ErrorCode"/>.
        /// </summary>
        /// <param name="clusterErrorCode">The cluster service's error code.</param>
        /// <returns>The matching error code.</returns>
        private static ErrorCode MapClusterErrorCode(ClusterSvc.ErrorCode clusterErrorCode)
        {
            ErrorCode errorCode = ErrorCode.Unknown;
            switch (clusterErrorCode)
            {
                case ClusterSvc.ErrorCode.NoPermission:
                    errorCode = ErrorCode.PermissionDenied;
                    break;
            }
            return errorCode;
        }

        /// <summary>
        /// Maps an error code of the registration service to an <see cref="ErrorCode"/>.
        /// </summary>
        /// <param name="regSvcErrorCode">The registration service's error code.</param>
        /// <returns>The matching error code.</returns>
        private static ErrorCode MapRegSvcErrorCode(PoINT.RegSvc.ErrorCode regSvcErrorCode)
        {
            ErrorCode errorCode = ErrorCode.Unknown;
            switch (regSvcErrorCode)
            {
                case PoINT.RegSvc.ErrorCode.NoPermission:
                case PoINT.RegSvc.ErrorCode.AccessDenied:
                case PoINT.RegSvc.ErrorCode.WriteFailure:
                    errorCode = ErrorCode.PermissionDenied;
                    break;
                case PoINT.RegSvc.ErrorCode.BadParam:
                case PoINT.RegSvc.ErrorCode.PathTooLong:
                    errorCode = ErrorCode.BadParameter;
                    break;
                case PoINT.RegSvc.ErrorCode.Internal:
                case PoINT.RegSvc.ErrorCode.UnknownFailure:
                    errorCode = ErrorCode.InternalError;
                    break;
            }
            return errorCode;
        }
    }
}
