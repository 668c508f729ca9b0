/*
 * Defines the exception for Publisher errors. It carries an ErrorCodes value and, optionally, the
 * name of the computer that raised it. Its Message comes from MapErrorCodeToMessage, which the
 * constructor calls before the base Exception is built. A serialization constructor and
 * GetObjectData carry both fields under matching keys, so the code and computer name survive
 * serialization.
 */
using System;
using System.Runtime.Serialization;

using PoINT.Net.Enums;

namespace PoINT.Net
{
    /// <summary>
    /// The exception class which is thrown when an exception error occurs.
    /// </summary>
    [Serializable]
    public sealed class PublisherException : Exception
    {
        private ErrorCodes _errorCode;
        /// <summary>
        /// Stays null when the one-argument constructor is used, and is also serialized as null in
        /// that case.
        /// </summary>
        private string _computerName;

        /// <summary>
        /// Creates a new PublisherException instance.
        /// </summary>
        /// <param name="errorCode">Specifies the error code.</param>
        public PublisherException(ErrorCodes errorCode) : base(MapErrorCodeToMessage(errorCode))
        {
            // The base constructor has already received the mapped text, so Message and ErrorCode
            // always describe the same code.
            _errorCode = errorCode;
        }

        /// <summary>
        /// Creates a new PublisherException instance.
        /// </summary>
        /// <param name="errorCode">Specifies the error code.</param>
        /// <param name="computerName">Specifies the name of the computer which throws the exception.</param>
        public PublisherException(ErrorCodes errorCode, string computerName) : this(errorCode)
        {
            // The call chains through this(errorCode) first, so the message and code are set
            // before the computer name is stored.
            _computerName = computerName;
        }

        /// <summary>
        /// The serialization infrastructure calls this when deserializing. It reads the two entries
        /// that GetObjectData wrote, after base has restored the standard Exception state.
        /// </summary>
        public PublisherException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The stored enum value is read back as an unsigned 32-bit number and cast to
            // ErrorCodes again.
            _errorCode = (ErrorCodes)info.GetUInt32("_errorCode");
            _computerName = info.GetString("_computerName");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call must come first so the standard Exception fields, Message among them,
            // are written along with the two fields below.
            base.GetObjectData(info, context);

            // These key names must match the strings read in the deserialization constructor, or
            // reading them back there fails.
            info.AddValue("_errorCode", _errorCode);
            info.AddValue("_computerName", _computerName);
        }

        /// <summary>
        /// Gets the error code of the Publisher exception.
        /// </summary>
        public ErrorCodes ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }

        /// <summary>
        /// Gets the name of the computer which throws the exception.
        /// </summary>
        public string ComputerName
        {
            get
            {
                return _computerName;
            }
        }

        /// <summary>
        /// Maps each code to a fixed English sentence with a switch; for example,
        /// ErrorCodes.JobNotFound yields "Job not found.". The method is static because it runs
        /// inside the constructor initializer, before the instance exists.
        /// </summary>
        internal static string MapErrorCodeToMessage(ErrorCodes errorCodes)
        {
            // Starts as null so any code without a case below returns null.
            string szMessage = null;

            switch (errorCodes)
            {
                case ErrorCodes.NotSet:
                    szMessage = "The error code is not set.";
                    break;
                case ErrorCodes.Sent:
                    szMessage = "The message has been sent.";
                    break;
                case ErrorCodes.Rejected:
                    szMessage = "The request has been rejected.";
                    break;
                case ErrorCodes.Terminating:
                    szMessage = "The service is currently shutting down.";
                    break;
                case ErrorCodes.NotReady:
                    szMessage = "The server is not ready.";
                    break;
                case ErrorCodes.Processing:
                    szMessage = "The operation is currently processing.";
                    break;
                case ErrorCodes.Finished:
                    szMessage = "The operation has completed.";
                    break;
                case ErrorCodes.Failure:
                    szMessage = "A failure has occurred.";
                    break;
                case ErrorCodes.NoPermission:
                    szMessage = "The user has no permission to perform the operation.";
                    break;
                case ErrorCodes.NoLicense:
                    szMessage = "The user is not licensed.";
                    break;
                case ErrorCodes.IncompatibleProtocol:
                    szMessage = "The protocol version is incompatible.";
                    break;
                case ErrorCodes.MediaModeError:
                    szMessage = "A media mode error has occurred.";
                    break;
                case ErrorCodes.JobBusy:
                    szMessage = "The job is currently busy.";
                    break;
                case ErrorCodes.NoSuitableServer:
                    szMessage = "No suitable server was found on the computer.";
                    break;
                case ErrorCodes.FileTransferFailed:
                    szMessage = "A file transfer failed.";
                    break;
                case ErrorCodes.AccessDenied:
                    szMessage = "The server is assigned to a cluster service.";
                    break;
                case ErrorCodes.BadServer:
                    szMessage = "The server is unknown.";
                    break;
                case ErrorCodes.BadParam:
                    szMessage = "invalid parameter.";
                    break;
                case ErrorCodes.JobNotFound:
                    szMessage = "Job not found.";
                    break;
                case ErrorCodes.IdentificationFailed:
                    szMessage = "Failed to identify the user.";
                    break;
                case ErrorCodes.Internal:
                    szMessage = "An internal error occurred.";
                    break;
                case ErrorCodes.ClusterServerAvailable:
                    szMessage = "The server is a member of a cluster.";
                    break;
                // Codes not listed leave the message null, and null is then what the base
                // Exception constructor receives.
                default:
                    break;
            }

            // There is one exit point, so every case falls through to this return.
            return szMessage;
        }
    }
}
