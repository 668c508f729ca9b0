using System;
using System.Runtime.Serialization;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Raised when an admin call is refused; the reason is carried in ErrorCode rather than in the
    /// message.
    /// </summary>
    [Serializable]
    public class ClusterAdminException : Exception
    {
        private ErrorCode _errorCode; 
        
        public ClusterAdminException(ErrorCode errorCode)
        {
            _errorCode = errorCode;
        }

        // The ClusterAdminException constructor is needed for serialization when an 
        // exception propagates from a remoting server to the client. 
        public ClusterAdminException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // info is assumed to be not null
            _errorCode = (ErrorCode) info.GetUInt32("_errorCode");
        }

        // This method is called when serializing error code number 
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // info is assumed to be not null
            base.GetObjectData(info, context);
            info.AddValue("_errorCode", _errorCode);
        }

        public ErrorCode ErrorCode
        {
            get { return _errorCode; }
        }
    }
}
