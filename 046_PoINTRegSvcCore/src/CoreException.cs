using System;
using System.Net.Sockets;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Represents an exception that is thrown from the PoINT administration core library.
    /// </summary>
    public class CoreException : Exception
    {
        /// <summary>
        /// The default SocketError.Success means no communication error was recorded.
        /// </summary>
        ErrorCode _errorCode;
        SocketError _socketError;
        /// <summary>
        /// Kept in its own field and exposed through a new property, because the base
        /// Exception.InnerException is never set by these constructors.
        /// </summary>
        Exception _innerException;

        /// <summary>
        /// Initialises a new instance of type <see cref="CoreException"/>
        /// </summary>
        public CoreException()
            : base()
        {
            this._errorCode = ErrorCode.Unknown;
            this._socketError = SocketError.Success;
        }

        /// <summary>
        /// Initialises a new instance of type <see cref="CoreException"/>
        /// </summary>
        /// <param name="errorCode">The type of the error.</param>
        public CoreException(ErrorCode errorCode)
        {
            this._errorCode = errorCode;
            this._socketError = SocketError.Success;
        }


        /// <summary>
        /// Callers reading InnerException through an Exception-typed reference get the base value,
        /// which is null here.
        /// </summary>
        public CoreException(ErrorCode errorCode, Exception innerException)
        {
            this._errorCode = errorCode;
            this._socketError = SocketError.Success;
            _innerException = innerException;
        }

        /// <summary>
        /// Initialises a new instance of type <see cref="CoreException"/>
        /// </summary>
        /// <param name="errorCode">The type of the error.</param>
        /// <param name="socketError">An error code, that describes an error in the communication
        /// with a remote process.</param>
        public CoreException(ErrorCode errorCode, SocketError socketError)
        {
            this._errorCode = errorCode;
            this._socketError = socketError;
        }

        /// <summary>
        /// Gets the one of the core error codes <see cref="ErrorCode"/>.
        /// </summary>
        public ErrorCode ErrorCode { get { return _errorCode; } }

        /// <summary>
        /// Gets one of the communication error codes <see cref="SocketError"/>
        /// </summary>
        public SocketError SocketErrorCode { get { return _socketError; } }

        /// <summary>
        /// Gets the inner exception.
        /// </summary>
        /// <value>The inner exception.</value>
        public new Exception InnerException
        {
            get { return _innerException; }
        }

    }
}
