using System;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Raised when an admin call is refused; the reason is carried in ErrorCode rather than in the
    /// message.
    /// </summary>
    public class ClusterAdminException : Exception
    {
        private ErrorCode _errorCode; 
        
        public ClusterAdminException(ErrorCode errorCode)
        {
            _errorCode = errorCode;
        }

        public ErrorCode ErrorCode
        {
            get { return _errorCode; }
        }
    }
}
