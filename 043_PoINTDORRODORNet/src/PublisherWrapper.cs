/*
 * Exposes objects from the PoINT.Net library through public wrapper types. Each wrapper keeps the
 * library object it was given and reads from it on every property access, converting library enums
 * through switch or flag-testing helpers. RemoteEventArgs is the entry point for server
 * notifications: it turns the raw message id into a MessageType and picks which wrapper to build
 * around the attached element. PublisherException turns library error codes into PublisherError
 * values and fixed English messages. FileTransferInfo works the other way: it is a mutable value
 * holder that can be rebuilt into a library object through GetFileTransferInfo.
 */
using System;
using System.Collections.Generic;

using PoINT.Net.Enums;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Wraps one server notification. Every property reads the stored args again on each access, so
    /// nothing is cached and several properties build a fresh wrapper on each read.
    /// </summary>
    public sealed class RemoteEventArgs
    {
        PoINT.Net.ServerNotificationEventArgs _args;

        /// <summary>
        /// The args are stored without a null check, so a null argument only shows up as a
        /// NullReferenceException when a property is first read.
        /// </summary>
        public RemoteEventArgs(PoINT.Net.ServerNotificationEventArgs args)
        {
            _args = args;
        }

        /// <summary>
        /// The raw id is mapped again on each read. LoaderDataChanged and ConfigChanged both come
        /// back as DeviceChanged, and any id without a case in MapMessageType comes back as
        /// Unknown.
        /// </summary>
        public MessageType MessageType
        {
            get
            {
                return MapMessageType(_args.MessageId);
            }
        }

        /// <summary>
        /// A new ServerInfo is created on each read, so two reads are never the same reference. Use
        /// ServerInfo.IsEqual to compare senders.
        /// </summary>
        public ServerInfo SenderId
        {
            get
            {
                return new ServerInfo(_args.SenderId);
            }
        }

        /// <summary>
        /// The raw message id decides which wrapper, if any, is built around the notification
        /// payload. The payload is cast to the library type that id implies, so a payload of
        /// another type throws InvalidCastException. Ids with no case here return null, even when
        /// MessageType maps them to a named value. Examples are JobListChanged, ServerShutdown,
        /// PermissionsChanged, DeviceAdded and DeviceRemoved.
        /// </summary>
        public object Element
        {
            get
            {
                object obj = null;

                switch (_args.MessageId)
                {
                    // Added and changed jobs carry the full library job object, so both wrap it
                    // the same way.
                    case PoINT.Net.Enums.MessageType.JobChanged:
                    case PoINT.Net.Enums.MessageType.JobAdded:
                        obj = new Job((PoINT.Net.Job)_args.Element);
                        break;

                    // A removed job is not taken from the payload. It is rebuilt from the sender
                    // plus the integer in Value, so the job number must arrive in Value for this
                    // message.
                    case PoINT.Net.Enums.MessageType.JobRemoved:
                        obj = new JobId(SenderId, _args.Value);
                        break;

                    // The sender is passed along so the status can later be tied to its server.
                    // StatusInfo's constructor throws ArgumentNullException if the payload is
                    // null.
                    case PoINT.Net.Enums.MessageType.StatusChanged:
                        obj = new StatusInfo((PoINT.Net.StatusInfo)_args.Element, SenderId);
                        break;

                    // Both device messages wrap the payload as a Device, matching their shared
                    // DeviceChanged value in MapMessageType.
                    case PoINT.Net.Enums.MessageType.LoaderDataChanged:
                    case PoINT.Net.Enums.MessageType.ConfigChanged:
                        obj = new Device((PoINT.Net.Device)_args.Element, SenderId);
                        break;

                    case PoINT.Net.Enums.MessageType.OperatorRequest:
                        obj = new OperatorInterventionRequest((PoINT.Net.OperatorInterventionRequest)_args.Element);
                        break;

                    case PoINT.Net.Enums.MessageType.WriteLog:
                        obj = new LogMessage((PoINT.Net.LogMessage)_args.Element);
                        break;

                    // Unlike JobRemoved, AbortFile carries a ready library job id as its payload,
                    // which is wrapped directly without the sender.
                    case PoINT.Net.Enums.MessageType.AbortFile:
                        obj = new JobId((PoINT.Net.Job.JobId)_args.Element);
                        break;

                    // The payload is cast to the library's file-request interface rather than a
                    // concrete class.
                    case PoINT.Net.Enums.MessageType.GetFile:
                        obj = new FileRequest((PoINT.Net.IFileRequest)_args.Element);
                        break;
                }

                return obj;
            }
        }

        /// <summary>
        /// Raw integer from the notification, passed through unchanged. Element also uses it as the
        /// job number for JobRemoved.
        /// </summary>
        public int Value
        {
            get
            {
                return _args.Value;
            }
        }

        /// <summary>
        /// Starts from Unknown, so any library id without a case below, including values added to
        /// the library later, maps to Unknown rather than throwing. Every listed case maps to the
        /// value of the same name except the two device messages.
        /// </summary>
        private static MessageType MapMessageType(PoINT.Net.Enums.MessageType messageType)
        {
            MessageType mt = MessageType.Unknown;

            switch (messageType)
            {
                case PoINT.Net.Enums.MessageType.JobListChanged:
                    mt = MessageType.JobListChanged;
                    break;

                case PoINT.Net.Enums.MessageType.JobAdded:
                    mt = MessageType.JobAdded;
                    break;

                case PoINT.Net.Enums.MessageType.JobChanged:
                    mt = MessageType.JobChanged;
                    break;

                case PoINT.Net.Enums.MessageType.JobRemoved:
                    mt = MessageType.JobRemoved;
                    break;

                case PoINT.Net.Enums.MessageType.StatusChanged:
                    mt = MessageType.StatusChanged;
                    break;

                // Two library ids collapse into one public value here, so callers cannot tell a
                // loader-data change from a configuration change by MessageType alone.
                case PoINT.Net.Enums.MessageType.LoaderDataChanged:
                case PoINT.Net.Enums.MessageType.ConfigChanged:
                    mt = MessageType.DeviceChanged;
                    break;

                case PoINT.Net.Enums.MessageType.OperatorRequest:
                    mt = MessageType.OperatorRequest;
                    break;

                case PoINT.Net.Enums.MessageType.ServerShutdown:
                    mt = MessageType.ServerShutdown;
                    break;

                case PoINT.Net.Enums.MessageType.PermissionsChanged:
                    mt = MessageType.PermissionsChanged;
                    break;

                case PoINT.Net.Enums.MessageType.WriteLog:
                    mt = MessageType.WriteLog;
                    break;

                case PoINT.Net.Enums.MessageType.DeviceAdded:
                    mt = MessageType.DeviceAdded;
                    break;

                case PoINT.Net.Enums.MessageType.DeviceRemoved:
                    mt = MessageType.DeviceRemoved;
                    break;

                case PoINT.Net.Enums.MessageType.AbortFile:
                    mt = MessageType.AbortFile;
                    break;

                case PoINT.Net.Enums.MessageType.GetFile:
                    mt = MessageType.GetFile;
                    break;
            }

            return mt;
        }
    }

    /// <summary>
    /// Carries a connection object exactly as given. It is set only by the constructor and has no
    /// setter.
    /// </summary>
    public class CommSvcConnectionEventArgs : EventArgs
    {
        CommSvcConnection _connection;

        public CommSvcConnectionEventArgs(CommSvcConnection connection)
        {
            _connection = connection;
        }

        public CommSvcConnection Connection
        {
            get
            {
                return _connection;
            }
        }
    }

    /// <summary>
    /// Carries a production unit reference exactly as given. It is set only by the constructor and
    /// has no setter.
    /// </summary>
    public class ProductionUnitEventArgs : EventArgs
    {
        IProductionUnit _productionUnit;

        public ProductionUnitEventArgs(IProductionUnit productionUnit)
        {
            _productionUnit = productionUnit;
        }

        public IProductionUnit ProductionUnit
        {
            get
            {
                return _productionUnit;
            }
        }
    }

    /// <summary>
    /// The exception message is always the fixed text from MapPublisherErrorToMessage for the
    /// mapped code, and ErrorCode keeps that same mapped code.
    /// </summary>
    public sealed class PublisherException : Exception
    {
        PublisherError _errorCode;

        /// <summary>
        /// Forwards to the library-code constructor, so library exceptions go through the same
        /// mapping as raw library codes.
        /// </summary>
        internal PublisherException(PoINT.Net.PublisherException publisherException)
            : this(publisherException.ErrorCode)
        { }

        /// <summary>
        /// MapErrorCode runs twice, once inside the base-call expression and once for the field.
        /// The base constructor argument is computed before the body runs, so the field cannot be
        /// reused there. The mapping has no side effects, so both calls agree.
        /// </summary>
        internal PublisherException(PoINT.Net.Enums.ErrorCodes errorCode)
            : base(MapPublisherErrorToMessage(MapErrorCode(errorCode)))
        {
            _errorCode = MapErrorCode(errorCode);
        }

        /// <summary>
        /// Takes a PublisherError directly. This lets code raise values such as BadCredentials or
        /// ConnectionFailed, which have messages below but which MapErrorCode never produces.
        /// </summary>
        internal PublisherException(PublisherError errorCode)
            : base(MapPublisherErrorToMessage(errorCode))
        {
            _errorCode = errorCode;
        }

        public PublisherError ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }

        /// <summary>
        /// Starts from Internal, so any library code not listed maps to Internal. Internal can
        /// therefore mean either a real internal error or an unmapped code.
        /// </summary>
        internal static PublisherError MapErrorCode(PoINT.Net.Enums.ErrorCodes errorCodes)
        {
            PublisherError pubErrorType = PublisherError.Internal;

            switch (errorCodes)
            {
                case PoINT.Net.Enums.ErrorCodes.NotSet:
                    pubErrorType = PublisherError.NotSet;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Sent:
                    pubErrorType = PublisherError.Sent;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Rejected:
                    pubErrorType = PublisherError.Rejected;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Terminating:
                    pubErrorType = PublisherError.Terminating;
                    break;

                case PoINT.Net.Enums.ErrorCodes.NotReady:
                    pubErrorType = PublisherError.NotReady;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Processing:
                    pubErrorType = PublisherError.Processing;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Finished:
                    pubErrorType = PublisherError.Finished;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Failure:
                    pubErrorType = PublisherError.Failure;
                    break;

                case PoINT.Net.Enums.ErrorCodes.NoPermission:
                    pubErrorType = PublisherError.NoPermission;
                    break;

                case PoINT.Net.Enums.ErrorCodes.NoLicense:
                    pubErrorType = PublisherError.NoLicense;
                    break;

                case PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol:
                    pubErrorType = PublisherError.IncompatibleProtocol;
                    break;

                case PoINT.Net.Enums.ErrorCodes.MediaModeError:
                    pubErrorType = PublisherError.MediaModeError;
                    break;

                case PoINT.Net.Enums.ErrorCodes.JobBusy:
                    pubErrorType = PublisherError.JobBusy;
                    break;

                case PoINT.Net.Enums.ErrorCodes.NoSuitableServer:
                    pubErrorType = PublisherError.NoSuitableServer;
                    break;

                case PoINT.Net.Enums.ErrorCodes.FileTransferFailed:
                    pubErrorType = PublisherError.FileTransferFailed;
                    break;

                case PoINT.Net.Enums.ErrorCodes.AccessDenied:
                    pubErrorType = PublisherError.AccessDenied;
                    break;

                case PoINT.Net.Enums.ErrorCodes.JobNotFound:
                    pubErrorType = PublisherError.JobNotFound;
                    break;

                case PoINT.Net.Enums.ErrorCodes.IdentificationFailed:
                    pubErrorType = PublisherError.IdentificationFailed;
                    break;

                case PoINT.Net.Enums.ErrorCodes.BadServer:
                    pubErrorType = PublisherError.BadServer;
                    break;

                case PoINT.Net.Enums.ErrorCodes.BadParam:
                    pubErrorType = PublisherError.BadParam;
                    break;

                case PoINT.Net.Enums.ErrorCodes.Internal:
                    pubErrorType = PublisherError.Internal;
                    break;
            }

            return pubErrorType;
        }

        /// <summary>
        /// Starts from String.Empty, so a PublisherError value with no case here gives an exception
        /// with an empty message. Every value MapErrorCode can return has a case.
        /// </summary>
        internal static string MapPublisherErrorToMessage(PublisherError publisherError)
        {
            string errorMessage = String.Empty;

            switch (publisherError)
            {
                case PublisherError.NotSet:
                    errorMessage = "The error code is not set.";
                    break;

                case PublisherError.BadCredentials:
                    errorMessage = "The user credentials could not be resolved.";
                    break;

                case PublisherError.ConnectionFailed:
                    errorMessage = "The connection could not be established.";
                    break;

                case PublisherError.IdentificationFailed:
                    errorMessage = "User identification failed.";
                    break;

                case PublisherError.Sent:
                    errorMessage = "The message has been sent.";
                    break;

                case PublisherError.Rejected:
                    errorMessage = "The request has been rejected.";
                    break;

                case PublisherError.Terminating:
                    errorMessage = "The service is currently shutting down.";
                    break;

                case PublisherError.NotReady:
                    errorMessage = "The server is not ready.";
                    break;

                case PublisherError.Processing:
                    errorMessage = "The operation is currently processing.";
                    break;

                case PublisherError.Finished:
                    errorMessage = "The operation has completed.";
                    break;

                case PublisherError.Failure:
                    errorMessage = "A failure has occurred.";
                    break;

                case PublisherError.NoPermission:
                    errorMessage = "The user has no permission to perform the operation.";
                    break;

                case PublisherError.NoLicense:
                    errorMessage = "The user is not licensed.";
                    break;

                case PublisherError.IncompatibleProtocol:
                    errorMessage = "The protocol version is incompatible.";
                    break;

                case PublisherError.MediaModeError:
                    errorMessage = "A media mode error has occurred.";
                    break;

                case PublisherError.JobBusy:
                    errorMessage = "The job is currently busy.";
                    break;

                case PublisherError.NoSuitableServer:
                    errorMessage = "No suitable server was found on the computer.";
                    break;

                case PublisherError.FileTransferFailed:
                    errorMessage = "A file transfer failed.";
                    break;

                case PublisherError.AccessDenied:
                    errorMessage = "The server is assigned to a cluster service.";
                    break;

                case PublisherError.JobNotFound:
                    errorMessage = "Job not found.";
                    break;

                case PublisherError.BadServer:
                    errorMessage = "The server is unknown.";
                    break;

                case PublisherError.BadParam:
                    errorMessage = "An invalid parameter was provided.";
                    break;

                case PublisherError.Internal:
                    errorMessage = "An internal error occurred.";
                    break;
            }

            return errorMessage;
        }
    }

    /// <summary>
    /// Mutable holder for file transfer progress. The library job id is stored as is. The public
    /// transfer enums are mapped to and from the library ones through static helpers on
    /// ProductionUnit.
    /// </summary>
    public sealed class FileTransferInfo
    {
        private PoINT.Net.Job.JobId _jobID;
        private long _bytesTransferred;
        private long _totalBytes;
        private TransferError _transferError;
        private TransferStatus _transferStatus;
        private string _sourcePath;
        private string _targetPath;

        /// <summary>
        /// Defaults for a caller-built instance: zero bytes, Aborted error, Continue status, and no
        /// job or paths. If JobID is never set, GetFileTransferInfo passes a null job id on.
        /// </summary>
        public FileTransferInfo()
        {
            _jobID = null;
            _bytesTransferred = 0;
            _totalBytes = 0;
            _transferError = TransferError.Aborted;
            _transferStatus = TransferStatus.Continue;
            _sourcePath = null;
            _targetPath = null;
        }

        /// <summary>
        /// Copies values once, so later changes to the library object are not seen, and changes
        /// made here do not flow back. Error and status go through the ProductionUnit mapping
        /// helpers.
        /// </summary>
        internal FileTransferInfo(PoINT.Net.FileTransferInfo fileTransferInfo)
        {
            if (fileTransferInfo == null)
            {
                throw new ArgumentNullException("fileTransferInfo");
            }

            _jobID = fileTransferInfo.JobID;
            _bytesTransferred = fileTransferInfo.BytesTransferred;
            _totalBytes = fileTransferInfo.TotalBytes;
            _transferError = ProductionUnit.MapTransferError(fileTransferInfo.Error);
            _transferStatus = ProductionUnit.MapTransferStatus(fileTransferInfo.Status);
            _sourcePath = fileTransferInfo.SourceFile;
            _targetPath = fileTransferInfo.TargetFile;
        }

        public long BytesTransferred
        {
            get
            {
                return _bytesTransferred;
            }
            set
            {
                _bytesTransferred = value;
            }
        }

        public TransferError Error
        {
            get
            {
                return _transferError;
            }
            set
            {
                _transferError = value;
            }
        }

        /// <summary>
        /// The getter wraps the stored id in a new JobId on each read and returns null when none is
        /// stored. The setter stores value.GetId(), so assigning null throws NullReferenceException
        /// instead of clearing the id.
        /// </summary>
        public JobId JobID
        {
            get
            {
                if (_jobID != null)
                {
                    return new JobId(_jobID);
                }

                return null;
            }
            set
            {
                _jobID = value.GetId();
            }
        }

        public string SourceFile
        {
            get
            {
                return _sourcePath;
            }
            set
            {
                _sourcePath = value;
            }
        }

        public TransferStatus Status
        {
            get
            {
                return _transferStatus;
            }
            set
            {
                _transferStatus = value;
            }
        }

        public string TargetFile
        {
            get
            {
                return _targetPath;
            }
            set
            {
                _targetPath = value;
            }
        }

        public long TotalBytes
        {
            get
            {
                return _totalBytes;
            }
            set
            {
                _totalBytes = value;
            }
        }

        /// <summary>
        /// Builds a new library object from the current fields on each call, so setters affect only
        /// objects built afterwards. Status is passed before error in this argument list, which is
        /// the reverse of the field order.
        /// </summary>
        internal PoINT.Net.FileTransferInfo GetFileTransferInfo()
        {
            return new PoINT.Net.FileTransferInfo(_jobID, _bytesTransferred, _totalBytes,
                ProductionUnit.MapTransferStatus(_transferStatus), ProductionUnit.MapTransferError(_transferError),
                _sourcePath, _targetPath);
        }
    }

    /// <summary>
    /// Read-only view of a library log message. The constructor rejects null, so the properties can
    /// always read through.
    /// </summary>
    public sealed class LogMessage
    {
        PoINT.Net.LogMessage _logMessage;

        internal LogMessage(PoINT.Net.LogMessage logMessage)
        {
            if (logMessage == null)
            {
                throw new ArgumentNullException("logMessage");
            }

            _logMessage = logMessage;
        }

        public string Buffer
        {
            get
            {
                return _logMessage.Buffer;
            }
        }

        /// <summary>
        /// The cast keeps the numeric value, so the LogType returned is whatever LogType has that
        /// same number as the library's type value.
        /// </summary>
        public PoINT.Tools.Logging.LogType Type
        {
            get
            {
                return (PoINT.Tools.Logging.LogType)_logMessage.Type;
            }
        }

        public int JobNumber
        {
            get
            {
                return _logMessage.JobNumber;
            }
        }
    }

    /// <summary>
    /// Read-only view of a library intervention request. The constructor rejects null, and each
    /// property reads the library object on access.
    /// </summary>
    public sealed class OperatorInterventionRequest
    {
        PoINT.Net.OperatorInterventionRequest _oiRequest;

        internal OperatorInterventionRequest(PoINT.Net.OperatorInterventionRequest oiRequest)
        {
            if (oiRequest == null)
            {
                throw new ArgumentNullException("oiRequest");
            }

            _oiRequest = oiRequest;
        }

        public string Message
        {
            get
            {
                return _oiRequest.Message;
            }
        }

        /// <summary>
        /// Builds a new JobId wrapper from the library id on each read.
        /// </summary>
        public JobId JobId
        {
            get
            {
                return new JobId(_oiRequest.JobId);
            }
        }

        /// <summary>
        /// Mapped again on each read through MapRequestCode.
        /// </summary>
        public OIRequestCode RequestCode
        {
            get
            {
                return MapRequestCode(_oiRequest.RequestCode);
            }
        }

        public uint Attribute
        {
            get
            {
                return _oiRequest.Attribute;
            }
        }

        public string ProductionUnitComputerName
        {
            get
            {
                return _oiRequest.ProductionUnitComputerName;
            }
        }


        /// <summary>
        /// Starts from NoInterventionRequired, so a library code without a case is reported as
        /// needing no intervention. Every listed code maps to the value of the same name.
        /// </summary>
        private OIRequestCode MapRequestCode(PoINT.Net.Enums.OIRequestCode oiRequestCode)
        {
            OIRequestCode requestCode = OIRequestCode.NoInterventionRequired;

            switch (oiRequestCode)
            {
                case PoINT.Net.Enums.OIRequestCode.NoInterventionRequired:
                    requestCode = OIRequestCode.NoInterventionRequired;
                    break;

                case PoINT.Net.Enums.OIRequestCode.InputBinEmpty:
                    requestCode = OIRequestCode.InputBinEmpty;
                    break;

                case PoINT.Net.Enums.OIRequestCode.IrrecoverableError:
                    requestCode = OIRequestCode.IrrecoverableError;
                    break;

                case PoINT.Net.Enums.OIRequestCode.RecoverableError:
                    requestCode = OIRequestCode.RecoverableError;
                    break;

                case PoINT.Net.Enums.OIRequestCode.PrinterError:
                    requestCode = OIRequestCode.PrinterError;
                    break;

                case PoINT.Net.Enums.OIRequestCode.ProcessingStopped:
                    requestCode = OIRequestCode.ProcessingStopped;
                    break;

                case PoINT.Net.Enums.OIRequestCode.OutputBinFull:
                    requestCode = OIRequestCode.OutputBinFull;
                    break;

                case PoINT.Net.Enums.OIRequestCode.SorterBinFull:
                    requestCode = OIRequestCode.SorterBinFull;
                    break;

                case PoINT.Net.Enums.OIRequestCode.RejectBinFull:
                    requestCode = OIRequestCode.RejectBinFull;
                    break;

                case PoINT.Net.Enums.OIRequestCode.PrinterOutOfInk:
                    requestCode = OIRequestCode.PrinterOutOfInk;
                    break;

                case PoINT.Net.Enums.OIRequestCode.DoorIsOpen:
                    requestCode = OIRequestCode.DoorIsOpen;
                    break;
            }

            return requestCode;
        }
    }

    /// <summary>
    /// Exposes default job settings. The Enable properties each test one bit of the library Flags
    /// value, so any combination can be true at once. For example, Flags holding Simulation and
    /// Verification gives true for EnableSimulation and EnableVerification and false for the other
    /// three.
    /// </summary>
    public sealed class DefaultInfo
    {
        private PoINT.Net.DefaultInfo _defaultInfo;

        internal DefaultInfo(PoINT.Net.DefaultInfo defaultInfo)
        {
            _defaultInfo = defaultInfo;
        }

        public bool EnableBURNProof
        {
            get
            {
                // A nonzero result of the AND means the bit is set, whatever the numeric value of
                // the flag.
                return ((_defaultInfo.Flags & PoINT.Net.Flags.JobFlags.BurnProof) != 0);
            }
        }

        public bool EnableFastMediaCheck
        {
            get
            {
                return ((_defaultInfo.Flags & PoINT.Net.Flags.JobFlags.FastMediaCheck) != 0);
            }
        }

        public bool EnableFullMediaCheck
        {
            get
            {
                return ((_defaultInfo.Flags & PoINT.Net.Flags.JobFlags.FullMediaCheck) != 0);
            }
        }

        public bool EnableSimulation
        {
            get
            {
                return ((_defaultInfo.Flags & PoINT.Net.Flags.JobFlags.Simulation) != 0);
            }
        }

        public bool EnableVerification
        {
            get
            {
                return ((_defaultInfo.Flags & PoINT.Net.Flags.JobFlags.Verification) != 0);
            }
        }

        /// <summary>
        /// The speed values are cast to int on each read, with no change beyond the cast.
        /// </summary>
        public int CDSpeed
        {
            get
            {
                return (int)_defaultInfo.CDSpeed;
            }
        }

        public int DVDSpeed
        {
            get
            {
                return (int)_defaultInfo.DVDSpeed;
            }
        }

        public int BDSpeed
        {
            get
            {
                return (int)_defaultInfo.BDSpeed;
            }
        }

        public int HDDVDSpeed
        {
            get
            {
                return (int)_defaultInfo.HDDVDSpeed;
            }
        }
    }

    /// <summary>
    /// Wraps a library server description, which may be null when built through the internal
    /// constructor. The getters then return 0 and null instead of throwing.
    /// </summary>
    public sealed class ServerInfo
    {
        private PoINT.Net.ServerInfo _serverInfo;

        internal ServerInfo(PoINT.Net.ServerInfo serverInfo)
        {
            _serverInfo = serverInfo;
        }

        /// <summary>
        /// Builds a new library object. The computer ID is passed into it, but no property here
        /// exposes it and IsEqual ignores it.
        /// </summary>
        public ServerInfo(string serverName, long serverComputerID, int instanceNumber)
        {
            _serverInfo = new PoINT.Net.ServerInfo(serverName, serverComputerID, instanceNumber);
        }

        /// <summary>
        /// Returns the server's instance number, or 0 when no library object is wrapped.
        /// </summary>
        public int ServerNumber
        {
            get
            {
                int serverNumber = 0;

                if (_serverInfo != null)
                {
                    serverNumber = _serverInfo.ServerInstanceNumber;
                }

                return serverNumber;
            }
        }

        public string ServerName
        {
            get
            {
                string serverName = null;

                if (_serverInfo != null)
                {
                    serverName = _serverInfo.ServerName;
                }

                return serverName;
            }
        }

        /// <summary>
        /// Two servers are equal when the names compare equal and the instance numbers match. For
        /// example, ("A", 1) and ("A", 2) differ. String.Compare with two strings is
        /// case-sensitive, so "a" and "A" differ. If either side has no library object, the result
        /// is false, even when both are empty.
        /// </summary>
        internal bool IsEqual(ServerInfo serverInfo)
        {
            bool isEqual = false;

            if (_serverInfo != null && serverInfo != null)
            {
                isEqual = (String.Compare(_serverInfo.ServerName, serverInfo._serverInfo.ServerName) == 0)
                    && (_serverInfo.ServerInstanceNumber == serverInfo._serverInfo.ServerInstanceNumber);
            }

            return isEqual;
        }

        /// <summary>
        /// Same test against a raw library server object, so a wrapper can be matched with library
        /// data without wrapping it first.
        /// </summary>
        internal bool IsEqual(PoINT.Net.ServerInfo serverInfo)
        {
            bool isEqual = false;

            if (_serverInfo != null && serverInfo != null)
            {
                isEqual = (String.Compare(_serverInfo.ServerName, serverInfo.ServerName) == 0)
                    && (_serverInfo.ServerInstanceNumber == serverInfo.ServerInstanceNumber);
            }

            return isEqual;
        }

        /// <summary>
        /// Hands out the wrapped reference itself, possibly null, for passing back into library
        /// calls.
        /// </summary>
        internal PoINT.Net.ServerInfo GetInfo()
        {
            return _serverInfo;
        }
    }

    /// <summary>
    /// Read-only view of license data. Each getter reads the library object on access, and the
    /// licence counts are cast to int.
    /// </summary>
    public sealed class LicenseInfo
    {
        private PoINT.Net.LicenseInfo _licenseInfo;

        internal LicenseInfo(PoINT.Net.LicenseInfo licenseInfo)
        {
            _licenseInfo = licenseInfo;
        }

        public bool IsPrintBeforeLicensed
        {
            get
            {
                return _licenseInfo.IsPrintBeforeLicensed;
            }
        }

        public bool IsPrintingLicensed
        {
            get
            {
                return _licenseInfo.IsPrintingLicensed;
            }
        }

        public int AdvancedPrintingLicences
        {
            get
            {
                return (int)_licenseInfo.AdvancedPrintingLicences;
            }
        }

        public int UsedAdvancedPrintingLicences
        {
            get
            {
                return (int)_licenseInfo.UsedAdvancedPrintingLicences;
            }
        }

        public int CopyBuilderLicences
        {
            get
            {
                return (int)_licenseInfo.CopyBuilderLicences;
            }
        }
    }

    /// <summary>
    /// Read-only view of a library file request. TargetSharePath returns the request's
    /// TargetFilePath value.
    /// </summary>
    public sealed class FileRequest
    {
        private PoINT.Net.IFileRequest _fileRequest;

        internal FileRequest(PoINT.Net.IFileRequest fileRequest)
        {
            _fileRequest = fileRequest;
        }

        public string SourceFilePath
        {
            get
            {
                return _fileRequest.SourceFilePath;
            }
        }

        public string TargetSharePath
        {
            get
            {
                return _fileRequest.TargetFilePath;
            }
        }

        /// <summary>
        /// Builds a new JobId wrapper on each read.
        /// </summary>
        public JobId JobID
        {
            get
            {
                return new JobId(_fileRequest.JobID);
            }
        }
    }

    /// <summary>
    /// Status report from one server. Both arguments are required. The server is kept only for the
    /// internal Id property, which ties the status to its sender.
    /// </summary>
    public sealed class StatusInfo
    {
        private PoINT.Net.StatusInfo _statusInfo;
        private ServerInfo _serverInfo;

        internal StatusInfo(PoINT.Net.StatusInfo statusInfo, ServerInfo serverInfo)
        {
            if (statusInfo == null)
            {
                throw new ArgumentNullException("statusInfo");
            }

            if (serverInfo == null)
            {
                throw new ArgumentNullException("serverInfo");
            }

            _statusInfo = statusInfo;
            _serverInfo = serverInfo;
        }

        public int MessageId
        {
            get
            {
                return _statusInfo.Id;
            }
        }

        internal ServerInfo Id
        {
            get
            {
                return _serverInfo;
            }
        }

        public string StatusHeader
        {
            get
            {
                return _statusInfo.StatusHeader;
            }
        }

        public string Status
        {
            get
            {
                return _statusInfo.Status;
            }
        }

        /// <summary>
        /// Builds a new array on each read, with one new ProgressInfo per library device entry in
        /// the same order. An empty library list gives an empty array.
        /// </summary>
        public ProgressInfo[] DriveInfos
        {
            get
            {
                List<ProgressInfo> drives = new List<ProgressInfo>();

                foreach (PoINT.Net.ProgressInfo info in _statusInfo.DeviceInfos)
                {
                    drives.Add(new ProgressInfo(info));
                }

                return drives.ToArray();
            }
        }

        /// <summary>
        /// Same as DriveInfos, but over the library's printer entries.
        /// </summary>
        public ProgressInfo[] PrinterInfos
        {
            get
            {
                List<ProgressInfo> printers = new List<ProgressInfo>();

                foreach (PoINT.Net.ProgressInfo info in _statusInfo.PrinterInfos)
                {
                    printers.Add(new ProgressInfo(info));
                }

                return printers.ToArray();
            }
        }

        /// <summary>
        /// Progress of one drive or printer. The job number arrives as a string in the library
        /// object.
        /// </summary>
        public sealed class ProgressInfo
        {
            private PoINT.Net.ProgressInfo _progressInfo;

            internal ProgressInfo(PoINT.Net.ProgressInfo progressInfo)
            {
                _progressInfo = progressInfo;
            }

            /// <summary>
            /// TryParse writes 0 when the string is not a whole number. So "12" gives 12, while
            /// "abc", an empty string or null all give 0, which looks the same as job 0.
            /// </summary>
            public int JobNumber
            {
                get
                {
                    int length = 0;
                    int.TryParse(_progressInfo.Job, out length);

                    return length;
                }
            }

            public int Percentage
            {
                get
                {
                    return _progressInfo.Percentage;
                }
            }

            public string Message
            {
                get
                {
                    return _progressInfo.Message;
                }
            }
        }
    }

    /// <summary>
    /// Media type and capacity wrapper. The setters write into the wrapped library object, and Type
    /// converts in both directions through the two helpers below.
    /// </summary>
    public sealed class MediaType
    {
        private PoINT.Net.MediaType _mediaType;

        internal MediaType(PoINT.Net.MediaType mediaType)
        {
            _mediaType = mediaType;
        }

        /// <summary>
        /// The public flags are converted through MapFromMediaType, so a combined value keeps only
        /// one media type, as explained there.
        /// </summary>
        public MediaType(MediaTypes mediaType, uint capacity)
        {
            _mediaType = new PoINT.Net.MediaType(MapFromMediaType(mediaType), capacity);
        }

        public uint CapacityInBlocks
        {
            get
            {
                return _mediaType.Capacity;
            }
            set
            {
                _mediaType.Capacity = value;
            }
        }

        public MediaTypes Type
        {
            get
            {
                return MapMediaType(_mediaType.Type);
            }
            set
            {
                _mediaType.Type = MapFromMediaType(value);
            }
        }

        internal PoINT.Net.MediaType GetMediaType()
        {
            return _mediaType;
        }

        /// <summary>
        /// Starts from Unknown and ORs in every library flag found, so combinations survive. For
        /// example, library CD_R|DVD_R becomes public CD_R|DVD_R.
        /// </summary>
        internal static MediaTypes MapMediaType(PoINT.Net.Flags.MediaTypes mediaTypes)
        {
            MediaTypes pubType = MediaTypes.Unknown;

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.BD_RAM) != 0)
            {
                pubType |= MediaTypes.BD_RAM;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.BD_RSR) != 0)
            {
                pubType |= MediaTypes.BD_RSR;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.CD_R) != 0)
            {
                pubType |= MediaTypes.CD_R;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.DVD_PLUS_R) != 0)
            {
                pubType |= MediaTypes.DVD_PLUS_R;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.DVD_PLUS_R_DL) != 0)
            {
                pubType |= MediaTypes.DVD_PLUS_R_DL;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.DVD_R) != 0)
            {
                pubType |= MediaTypes.DVD_R;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.DVD_R_DL) != 0)
            {
                pubType |= MediaTypes.DVD_R_DL;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.HDDVD_R) != 0)
            {
                pubType |= MediaTypes.HDDVD_R;
            }

            if ((mediaTypes & PoINT.Net.Flags.MediaTypes.RecordedDisc) != 0)
            {
                pubType |= MediaTypes.RecordedDisc;
            }

            return pubType;
        }

        /// <summary>
        /// Each matching test overwrites rtType instead of ORing into it, so only the last match in
        /// this order survives. For example, CD_R|DVD_R becomes DVD_R alone, and with no match the
        /// result is 0. Setting Type to a combination and reading it back therefore returns a
        /// single type.
        /// </summary>
        private static PoINT.Net.Flags.MediaTypes MapFromMediaType(MediaTypes mediaType)
        {
            PoINT.Net.Flags.MediaTypes rtType = 0;

            if ((mediaType & MediaTypes.BD_RAM) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.BD_RAM;
            }

            if ((mediaType & MediaTypes.BD_RSR) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.BD_RSR;
            }

            if ((mediaType & MediaTypes.CD_R) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.CD_R;
            }

            if ((mediaType & MediaTypes.DVD_PLUS_R) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.DVD_PLUS_R;
            }

            if ((mediaType & MediaTypes.DVD_PLUS_R_DL) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.DVD_PLUS_R_DL;
            }

            if ((mediaType & MediaTypes.DVD_R) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.DVD_R;
            }

            if ((mediaType & MediaTypes.DVD_R_DL) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.DVD_R_DL;
            }

            if ((mediaType & MediaTypes.HDDVD_R) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.HDDVD_R;
            }

            if ((mediaType & MediaTypes.RecordedDisc) != 0)
            {
                rtType = PoINT.Net.Flags.MediaTypes.RecordedDisc;
            }

            return rtType;
        }
    }

    /// <summary>
    /// Read-only view of one bin. Each property reads the library object on access.
    /// </summary>
    public sealed class Bin
    {
        private PoINT.Net.Bin _bin;

        internal Bin(PoINT.Net.Bin bin)
        {
            _bin = bin;
        }

        public BinTypes Type
        {
            get
            {
                return MapBinType(_bin.Type);
            }
        }

        public int Id
        {
            get
            {
                // The library id is cast to int on each read.
                return (int)_bin.Id;
            }
        }

        public string Name
        {
            get
            {
                return _bin.Name;
            }
        }

        public int NumberOfDiscs
        {
            get
            {
                return _bin.NumberOfDiscs;
            }
        }

        public MediaType MediaType
        {
            get
            {
                // Wraps the bin's media type in a new MediaType on each read, using the internal
                // constructor.
                return new MediaType(_bin.MediaType);
            }
        }

        /// <summary>
        /// The else-if chain keeps only the first matching flag, checked in the order Export,
        /// ExportReject, Import, ImportExport, PreferedReject, Reject, Sorter. For example, library
        /// Import|Reject gives Import. No match leaves Unknown.
        /// </summary>
        private static BinTypes MapBinType(PoINT.Net.Flags.BinTypes binTypes)
        {
            BinTypes binType = BinTypes.Unknown;

            if ((binTypes & PoINT.Net.Flags.BinTypes.Export) != 0)
            {
                binType |= BinTypes.Export;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.ExportReject) != 0)
            {
                binType |= BinTypes.ExportReject;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.Import) != 0)
            {
                binType |= BinTypes.Import;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.ImportExport) != 0)
            {
                binType |= BinTypes.ImportExport;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.PreferedReject) != 0)
            {
                binType |= BinTypes.PreferedReject;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.Reject) != 0)
            {
                binType |= BinTypes.Reject;
            }
            else if ((binTypes & PoINT.Net.Flags.BinTypes.Sorter) != 0)
            {
                binType |= BinTypes.Sorter;
            }

            return binType;
        }
    }

}
