namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Information about a CommSvc service
    /// </summary>
    public class CommSvcClientInfo
    {
        private string _serverName;
        private int _portNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="portNumber"></param>
        public CommSvcClientInfo(string serverName, int portNumber)
        {
            if (string.IsNullOrEmpty(serverName))
            {
                throw new System.ArgumentNullException("serverName");
            }

            _serverName = serverName;
            _portNumber = portNumber;
        }

        /// <summary>
        /// Returns the name of the server
        /// </summary>
        public string ServerName
        {
            get { return _serverName;  }
        }

        /// <summary>
        /// Returns the port number on which the CommSvc service listens
        /// </summary>
        public int PortNumber
        {
            get { return _portNumber;  }
        }

        /// <summary>
        /// Checks if the current object is equal to the given CommSvcClientInfo object
        /// </summary>
        /// <param name="other">CommSvcClientInfo object which has to be checked</param>
        /// <returns>true, if the given CommSvcClientInfo object is equal to the current one, false otherwise</returns>
        public bool IsEqual(CommSvcClientInfo other)
        {
            bool theyAreEqual = false;
            if (other != null)
            {
                theyAreEqual = (string.Compare(_serverName, other._serverName, true)==0) && (_portNumber == other._portNumber);
            }
            return theyAreEqual;
        }
    }
}
