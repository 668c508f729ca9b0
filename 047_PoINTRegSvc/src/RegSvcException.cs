using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using PoINT.RegSvc;

// Define the namespace for this class.
namespace PoINT.RegSvc
{
    // RegSvcException - inherits from Exception.  By inheriting from Exception, RegSvcException is able to leverage
    // many of the base methods of Exception that are already defined.  By marking this class as serializable, we
    // are able to return the class to the calling client.
    [Serializable]
    public class RegSvcException : Exception
	{
        #region Private Variables

        /// <summary>
        /// Kept alongside the message so callers can branch on the code rather than parse the
        /// mapped text.
        /// </summary>
        private ErrorCode _errorCode;
		#endregion

		#region public Methods

		// Constructor - sets the message string mapped from the error code as well as the error code
		public RegSvcException(ErrorCode errorCode)
			: base(MapErrorCode(errorCode))
		{
			// Set after the base constructor has already taken the message derived from this same
			// code.
			_errorCode = errorCode;
		}
		// Constructor - sets the message string to exception as well as an error code to exception.
		// The innerException is the exception message that occured previously 
		public RegSvcException(ErrorCode errorCode, Exception innerException) : base(MapErrorCode(errorCode), innerException)
		{
			_errorCode = errorCode;
		}

		// The RegSvcException constructor is needed for serialization when an 
		// exception propagates from a remoting server to the client. 
		public RegSvcException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// info is assumed to be not null
			_errorCode = (ErrorCode) info.GetUInt32("_errorCode");
		} // RegSvcException

		#endregion public Methods

		#region Public Overrides

		// This method is called when serializing error code number 
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// info is assumed to be not null
			base.GetObjectData(info, context);
			// The key "_errorCode" must match the name read back in the serialization constructor,
			// or a deserialized exception cannot recover its code.
			info.AddValue("_errorCode", _errorCode);
		} // GetObjectData

		#endregion Public Overrides

        #region Public Properties

        // ErrorCode - returns the error code this exception was created with
		public ErrorCode ErrorCode 
		{
			get 
			{
				return _errorCode;
			}
		}

		#endregion

        #region Private Static Methods

        // MapErrorCode - convert the ErrorCode to a string that is passed as part of
        // the exception message
        private static string MapErrorCode(ErrorCode errorCode)
		{
			// A code outside the five named values reaches the default branch and leaves this
			// initial value as the exception message.
			string result = "";
			switch(errorCode)
			{
				// NoError still maps to a message, so an exception can be built with it even
				// though it signals no failure.
				case ErrorCode.NoError: result = "no error"; break;
				case ErrorCode.NoPermission : result = "no permission"; break;
				case ErrorCode.BadParam : result = "invalid parameter"; break;
				case ErrorCode.AccessDenied : result = "access denied"; break;
				case ErrorCode.Internal : result = "internal error"; break;
				default: break;
			}
			return result;
		}

        #endregion Private Static Methods
    }
} // namespace PoINT.RegSvc
