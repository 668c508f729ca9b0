/*
 * Collects client log entries and exception reports in one process-wide instance, drops a post
 * when it repeats the immediately previous one, and passes the rest to the assigned
 * ClientLogEntryHandler. Exceptions go through ReportException, which picks an ErrorReasonCode
 * from the exact exception type, using the two switch methods for socket codes and PoINT.Net
 * publisher codes. For remoting, socket or wrapped socket errors it also raises
 * ConnectionErrorOccurred. RethrowException then turns the exception into a PublisherException, so
 * ReportExceptionAndRethrow logs first and throws second. The last-message state is static and
 * shared by every caller, and each duplicate check overwrites it even when no handler is assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.IO;
using System.Net.Sockets;
using PoINT.Tools.Logging;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Obtained only through GetInstance, because the constructor is private.
    /// </summary>
    internal class Reporting
    {
        private static object _padLock = new object();
        /// <summary>
        /// When null, no entry is delivered, but every PostLogEntry call still runs the duplicate
        /// check and overwrites the last-message state.
        /// </summary>
        private ClientLogEntryHandler _clientLogEntryHandler;
        private static Reporting _reporting;

        /// <summary>
        /// Raised only from ReportException, after the entry is posted, and only when
        /// IsNetworkException accepts the exception.
        /// </summary>
        public event EventHandler ConnectionErrorOccurred;

        /// <summary>
        /// Key of the previous post. It starts null, and string.Compare(null, message) is never 0
        /// for a non-null message, so the first post is never treated as a repeat.
        /// </summary>
        private static string _lastMessage = null;
        private static ErrorReasonCode _lastReason = ErrorReasonCode.Unknown;
        private static object[] _lastArgs = null;

        private Reporting()
        {

        }

        public ClientLogEntryHandler LogEntryHandler 
        {
            get { return _clientLogEntryHandler; }
            set { _clientLogEntryHandler = value; }
        }

        /// <summary>
        /// A leading ErrorReasonCode in args is used as the reason and is not kept as an argument.
        /// For example, (ErrorAddJob, ErrorReasonCode.NoLicense, "job1") is forwarded with reason
        /// NoLicense and args ["job1"].
        /// </summary>
        public void PostLogEntry(LogType logType, LogLevel logLevel, LogMessageId id, params object[] args)
        {
            // This check records the id with the reason Unknown and the full args. The reason-code
            // overload then checks again, this time with the real reason and remaining args, so the
            // two checks disagree and that post is normally not suppressed.
            if (!IsLastMessageIdentical(id, ErrorReasonCode.Unknown, args) && _clientLogEntryHandler != null)
            {
                if (args.Length > 0 && args[0] is ErrorReasonCode)
                {
                    object[] p = new object[args.Length - 1];
                    Array.Copy(args, 1, p, 0, args.Length - 1);

                    // Passing null for the exception selects the reason-code overload, which makes
                    // the final duplicate check and the delivery.
                    PostLogEntry(logType, logLevel, id, (ErrorReasonCode)args[0], null, p);
                }
                else
                {
                    _clientLogEntryHandler(this, new ClientLogEventArgs(logType, logLevel, id, args));
                }
            }
        }

        /// <summary>
        /// Same routing as the overload above, but it carries innerException. The prepared event
        /// args are delivered only when args does not start with an ErrorReasonCode; otherwise the
        /// reason-code overload builds its own.
        /// </summary>
        public void PostLogEntry(LogType logType, LogLevel logLevel, LogMessageId id, Exception innerException, params object[] args)
        {
            if (!IsLastMessageIdentical(id, ErrorReasonCode.Unknown, args) && _clientLogEntryHandler != null)
            {
                ClientLogEventArgs p = new ClientLogEventArgs(logType, logLevel, id, args);
                p.InnerException = innerException;

                if (args.Length > 0 && args[0] is ErrorReasonCode)
                {
                    object[] a = new object[args.Length - 1];
                    Array.Copy(args, 1, a, 0, args.Length - 1);

                    PostLogEntry(logType, logLevel, id, (ErrorReasonCode)args[0], innerException, a);
                }
                else
                {
                    _clientLogEntryHandler(this, p);
                }
            }
        }

        /// <summary>
        /// Final delivery point. Entries are deduplicated by the id's enum name, the reason code
        /// and the argument list, and the reason is stored on the event args.
        /// </summary>
        public void PostLogEntry(LogType logType, LogLevel logLevel, LogMessageId id, ErrorReasonCode reasonCode, Exception innerException, params object[] args)
        {
            if (!IsLastMessageIdentical(id, reasonCode, args) && _clientLogEntryHandler != null)
            {
                ClientLogEventArgs p = new ClientLogEventArgs(logType, logLevel, id, args);
                p.Reason = reasonCode;
                p.InnerException = innerException;

                _clientLogEntryHandler(this, p);
            }
        }
        
        /// <summary>
        /// Free-text entries are deduplicated by the text and their arguments, with the reason
        /// fixed at Unknown.
        /// </summary>
        public void PostLogEntry(LogType logType, LogLevel logLevel, string message, params object[] args)
        {
            if (!IsLastMessageIdentical(message) && _clientLogEntryHandler != null)
            {
                _clientLogEntryHandler(this, new ClientLogEventArgs(logType, logLevel, message, args));
            }
        }

        private static bool IsLastMessageIdentical(LogMessageId logMessageId)
        {
            return Reporting.IsLastMessageIdentical(logMessageId.ToString(), new object[0]);
        }

        /// <summary>
        /// Uses the enum name as the message key, so ids and free-text messages share one
        /// comparison and one last-message slot.
        /// </summary>
        private static bool IsLastMessageIdentical(LogMessageId logMessageId, ErrorReasonCode reasonCode, params Object[] args)
        {
            return Reporting.IsLastMessageIdentical(logMessageId.ToString(), reasonCode, args);
        }

        private static bool IsLastMessageIdentical(string message, params Object[] args)
        {
            return IsLastMessageIdentical(message, ErrorReasonCode.Unknown, args);
        }

        /// <summary>
        /// A post is a repeat only if the message matches exactly (case-sensitive), the reason
        /// matches, and, when args is non-null, the previous args were non-null with the same
        /// length and the same element at each index. Example: posting ErrorAddJob, NoLicense, [s]
        /// twice with the same string instance s returns true on the second call.
        /// </summary>
        private static bool IsLastMessageIdentical(string message, ErrorReasonCode reasonCode, params Object[] args)
        {
            bool identical = false;

            if ( string.Compare(_lastMessage, message, false) == 0 )
            {
                // same message, now check reason code
                identical = _lastReason == reasonCode;
            }

            // With args null, a matching message and reason are enough to count as identical.
            if ( identical && args != null )
            {
                // args are passed, compare them as well
                identical = (_lastArgs != null);    // no args passed before

                if ( identical )
                {
                    identical = args.Length == _lastArgs.Length;    // same amount of args passed
                }

                if (identical)
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        // Elements are compared with object ==, that is by reference. Two
                        // separately boxed equal numbers, or two equal but distinct string
                        // instances, therefore count as different.
                        identical = args[i] == _lastArgs[i];

                        if (!identical )
                        {
                            break;
                        }
                    }
                }

            }

            // The current call always becomes the new reference point, whatever the result. An
            // alternating pair A, B, A is therefore never suppressed.
            _lastMessage = message;
            _lastReason = reasonCode;
            _lastArgs = args;

            return identical;
        }


        /// <summary>
        /// Creates the instance lazily under _padLock, so concurrent first callers all receive the
        /// same object.
        /// </summary>
        public static Reporting GetInstance()
        {
            // thread save singleton
            Reporting o;
            lock (_padLock)
            {
                if (_reporting == null)
                {
                    lock (_padLock)
                    {
                        _reporting = new Reporting();
                    }
                }
                o = _reporting;
                
            }
            return o;
        }

        /// <summary>
        /// Reports the exception to the LogFacility and throws it again. Recommended over
        /// Report - Exception, to ensure exception mapping to .NET exceptions.
        /// </summary>
        public void ReportExceptionAndRethrow(LogMessageId operation, Exception e, params object[] args)
        {
            // A null exception is neither logged nor thrown, and the method returns normally.
            if (e != null)
            {
                ReportException(operation, e, args);
                // RethrowException throws on every path, so this method never returns normally for
                // a non-null exception.
                RethrowException(e);
            }
        }
        
        /// <summary>
        /// Maps Remoting Exceptions to Framework Exceptions
        /// </summary>
        public static void RethrowException(Exception e)
        {
            // The network test comes first, so an IOException wrapping a SocketException becomes
            // ConnectionFailed rather than Internal.
            if (IsNetworkException(e))
            {
                throw new PublisherException(PublisherError.ConnectionFailed);
            }

            // All checks compare exact runtime types, so a subclass of any listed type falls
            // through to the Internal error at the end.
            if (e.GetType() == typeof(PoINT.Net.PublisherException))
            {
                // rethrow the exception
                PoINT.Net.PublisherException px = e as PoINT.Net.PublisherException;
                throw new PublisherException(px.ErrorCode);
            }

            // InvalidCredentialException derives from AuthenticationException, but this exact-type
            // test does not match it, so it reaches the BadCredentials branch below.
            if (e.GetType() == typeof(AuthenticationException))
            {
                throw new PublisherException(PoINT.Net.Enums.ErrorCodes.AccessDenied); 
            }

            if (e.GetType() == typeof(InvalidCredentialException))
            {
                // rethrow the exception, bad credentials is the only one the client can have influence on
                throw new PublisherException(PublisherError.BadCredentials);
            }

            // A PublisherException of this layer is rethrown as the same object, not wrapped
            // again.
            if (e.GetType() == typeof(PublisherException))
            {
                throw e;
            }

            // everything else is an internal error from the client perspective
            throw new PublisherException(PublisherError.Internal);
        }

        /// <summary>
        /// Returns true for an exact RemotingException or SocketException, and follows
        /// IOException.InnerException recursively. For example, IOException → IOException →
        /// SocketException yields true, while an IOException with no inner exception yields false.
        /// </summary>
        private static bool IsNetworkException(Exception e)
        {
            bool isNetworkException = false;

            if (e != null)
            {
                if (e.GetType() == typeof(RemotingException))
                {
                    isNetworkException = true;
                }
                else if (e.GetType() == typeof(SocketException))
                {
                    isNetworkException = true;
                }
                else if (e.GetType() == typeof(IOException))
                {
                    IOException ioex = e as IOException;

                    if (ioex.InnerException != null)
                    {
                        isNetworkException = IsNetworkException( ioex.InnerException );
                    }
                }
            }

            return isNetworkException;
        }

        /// <summary>
        /// Report exception without rethrowing.
        /// </summary>
        public void ReportException(LogMessageId operation, Exception e, params object[] args)
        {
            // A null exception is ignored: nothing is posted and no event is raised.
            if (e != null)
            {
                if (e.GetType() == typeof(RemotingException))
                {
                    RemotingException rex = e as RemotingException;
                    PostLogEntry(LogType.Error, LogLevel.Error, operation, ErrorReasonCode.NoConnection, rex, args);
                }
                else if (e.GetType() == typeof(SocketException))
                {
                    SocketException sox = e as SocketException;
                    // The socket's SocketErrorCode selects the reason, e.g. TimedOut becomes
                    // ErrorReasonCode.TimedOut.
                    PostLogEntry(LogType.Error, LogLevel.Error, operation, MapSocketErrorToReason(sox.SocketErrorCode), sox, args);
                }
                else if (e.GetType() == typeof(IOException))
                {
                    IOException ioex = e as IOException;

                    // Only the inner exception is reported. An IOException without one posts
                    // nothing and raises no event, since IsNetworkException also returns false for
                    // it.
                    if (ioex.InnerException != null)
                    {
                        ReportException(operation, ioex.InnerException, args);
                    }
                }
                else if (e.GetType() == typeof(AuthenticationException))
                {
                    AuthenticationException ax = e as AuthenticationException;
                    PostLogEntry(LogType.Error, LogLevel.Error, operation, ErrorReasonCode.AccessDenied, ax, args);
                }
                else if (e.GetType() == typeof(PoINT.Net.PublisherException))
                {
                    PoINT.Net.PublisherException px = e as PoINT.Net.PublisherException;
                    // When the server reports a computer name, it is appended after the caller's
                    // arguments.
                    List<object> argsList = new List<object>();
                    argsList.AddRange(args);

                    if (px.ComputerName != null)
                    {
                        argsList.Add(px.ComputerName);
                    }

                    PostLogEntry(LogType.Error, LogLevel.Error, operation, MapPublisherErrorToReason(px.ErrorCode), px, argsList.ToArray());
                }
                else if (e.GetType() == typeof(InvalidCastException))
                {
                    // No exception argument is given, so this call binds to the params overload
                    // with args [BadProtocol]. That overload strips the leading reason and
                    // forwards with reason BadProtocol, a null exception and no arguments.
                    PostLogEntry(LogType.Error, LogLevel.Error, operation, MapPublisherErrorToReason(PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol));
                }
                else
                {
                    // Any other type is posted with the exception attached. The reason stays
                    // Unknown unless args itself starts with an ErrorReasonCode.
                    PostLogEntry(LogType.Error, LogLevel.Error, operation, e, args);
                }
                
                // Runs after the log entry has been posted, so log handlers see the entry before
                // connection-error subscribers are notified.
                if (IsNetworkException(e))
                {
                    TriggerConnectionErrorOccurredEvent();
                }
            }
        }

        private void TriggerConnectionErrorOccurredEvent()
        {
            // Copying the delegate to a local keeps it from turning null between the check and the
            // call if the last subscriber detaches.
            EventHandler handler = ConnectionErrorOccurred;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlisted codes keep the initial Internal, while NotSet and Failure both map to Unknown.
        /// For example, JobBusy maps to Busy and IncompatibleProtocol to BadProtocol.
        /// </summary>
        internal static ErrorReasonCode MapPublisherErrorToReason(PoINT.Net.Enums.ErrorCodes errorCodes)
        {
            ErrorReasonCode reasonCode = ErrorReasonCode.Internal;

            switch (errorCodes)
            {
                case PoINT.Net.Enums.ErrorCodes.NotSet:
                    // no mapping
                    reasonCode = ErrorReasonCode.Unknown;
                    break;
                case PoINT.Net.Enums.ErrorCodes.Failure:
                    reasonCode = ErrorReasonCode.Unknown;
                    break;
                case PoINT.Net.Enums.ErrorCodes.Rejected:
                    reasonCode = ErrorReasonCode.OperationRejected;
                    break;
                case PoINT.Net.Enums.ErrorCodes.Terminating:
                    reasonCode = ErrorReasonCode.ServerTerminating;
                    break;
                case PoINT.Net.Enums.ErrorCodes.NotReady:
                    reasonCode = ErrorReasonCode.ServerNotReady;
                    break;
                case PoINT.Net.Enums.ErrorCodes.Internal:
                    reasonCode = ErrorReasonCode.Internal;
                    break;
                case PoINT.Net.Enums.ErrorCodes.NoPermission:
                    reasonCode = ErrorReasonCode.NoPermission;
                    break;
                case PoINT.Net.Enums.ErrorCodes.NoLicense:
                    reasonCode = ErrorReasonCode.NoLicense;
                    break;
                case PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol:
                    reasonCode = ErrorReasonCode.BadProtocol;
                    break;
                case PoINT.Net.Enums.ErrorCodes.MediaModeError:
                    reasonCode = ErrorReasonCode.BadMediaMode;
                    break;
                case PoINT.Net.Enums.ErrorCodes.JobBusy:
                    reasonCode = ErrorReasonCode.Busy;
                    break;
                case PoINT.Net.Enums.ErrorCodes.NoSuitableServer:
                    reasonCode = ErrorReasonCode.NoServer;
                    break;
                case PoINT.Net.Enums.ErrorCodes.FileTransferFailed:
                    reasonCode = ErrorReasonCode.FileTransferFailed;
                    break;
                case PoINT.Net.Enums.ErrorCodes.AccessDenied:
                    reasonCode = ErrorReasonCode.AccessDenied;
                    break;
                case PoINT.Net.Enums.ErrorCodes.JobNotFound:
                    reasonCode = ErrorReasonCode.JobNotFound;
                    break;
                case PoINT.Net.Enums.ErrorCodes.IdentificationFailed:
                    reasonCode = ErrorReasonCode.ClientIdentificationFailed;
                    break;
                case PoINT.Net.Enums.ErrorCodes.BadServer:
                    reasonCode = ErrorReasonCode.BadServer;
                    break;
                case PoINT.Net.Enums.ErrorCodes.BadParam:
                    reasonCode = ErrorReasonCode.BadParam;
                    break;
                default:
                    break;
            }

            return reasonCode;
        }

        /// <summary>
        /// Codes other than the four listed keep InternalSocket; for example,
        /// SocketError.HostNotFound maps to InternalSocket.
        /// </summary>
        private ErrorReasonCode MapSocketErrorToReason(SocketError socketError)
        {
            ErrorReasonCode reasonCode = ErrorReasonCode.InternalSocket;

            switch (socketError)
            {
                case SocketError.Success:
                    reasonCode = ErrorReasonCode.Unknown;
                    break;
                case SocketError.ConnectionRefused:
                    reasonCode = ErrorReasonCode.ConnectionRefused;
                    break;
                case SocketError.TimedOut:
                    reasonCode = ErrorReasonCode.TimedOut;
                    break;
                case SocketError.AccessDenied:
                    reasonCode = ErrorReasonCode.AccessDenied;
                    break;
                default:
                    break;
            }

            return reasonCode;
        }
    }
}
