using System;

namespace PoINT.Net
{
    /// <summary>
    /// Main connecting point for all server information
    /// </summary>
    [Serializable()]
    public class ServerInfo
    {
        /// <summary>
        /// The name of the server's computer.
        /// </summary>
        private string _serverComputerName;

        /// <summary>
        /// The ID of the server's computer.
        /// </summary>
        private long _serverComputerID;

        /// <summary>
        /// The instance number of the server.
        /// </summary>
        private int _serverInstanceNo;


        /// <summary>
        /// Initializes a new instance of the PoINT.Net.ServerInfo class.
        /// </summary>
        /// <param name="serverComputerName">The name of the server's computer.</param>
        /// <param name="serverComputerID">The ID of the server's computer.</param>
        /// <exception cref="System.ArgumentNullException">serverComputerName is null.</exception>
        public ServerInfo(string serverComputerName, long serverComputerID)
            : this(serverComputerName, serverComputerID, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of ServerInfo class 
        /// </summary>
        /// <param name="serverComputerName">Name of the server's computer.</param>
        /// <param name="serverComputerID">The ID of the server's computer.</param>
        /// <param name="serverInstanceNumber">The instance number of the server.</param>
        /// <exception cref="System.ArgumentNullException">serverComputerName is null.</exception>
        public ServerInfo(string serverComputerName, long serverComputerID, int serverInstanceNumber)
        {
            // Every constructor goes through CommonInit, so no instance can be built with a null
            // or empty computer name.
            CommonInit(serverComputerName, serverComputerID, serverInstanceNumber);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="serverInfo">Another server information object, which should be copied.</param>
        /// <exception cref="System.ArgumentNullException">serverInfo is null.</exception>
        public ServerInfo(ServerInfo serverInfo)
        {
            // A null source is rejected here, before any of its fields are read.
            if (serverInfo == null)
            {
                throw new ArgumentNullException("serverInfo");
            }

            // The copy is checked again by CommonInit, so a source whose name is empty still
            // throws.
            CommonInit(serverInfo._serverComputerName, serverInfo._serverComputerID, serverInfo._serverInstanceNo);
        }


        /// <summary>
        /// Common initialization for all constructors except for the copy constructor.
        /// </summary>
        /// <param name="serverComputerName">Name of the server computer.</param>
        /// <param name="serverComputerID">The ID of the server's computer.</param>
        /// <param name="serverInstanceNumber">The instance number of the server.</param>
        /// <exception cref="System.ArgumentNullException">serverComputerName is null or empty.</exception>
        private void CommonInit(string serverComputerName, long serverComputerID, int serverInstanceNumber)
        {
            // An empty name is also reported as ArgumentNullException, not ArgumentException, so
            // callers catching one type see both cases.
            if (string.IsNullOrEmpty(serverComputerName))
            {
                throw new ArgumentNullException("serverComputerName");
            }

            _serverComputerName = serverComputerName;
            _serverComputerID = serverComputerID;
            _serverInstanceNo = serverInstanceNumber;
        }


        /// <summary>
        /// The name of the server's computer.
        /// </summary>
        public string ServerName
        {
            get { return _serverComputerName; }
        }

        /// <summary>
        /// The ID of the server's computer.
        /// </summary>
        public long ServerID
        {
            get { return _serverComputerID; }
        }

        /// <summary>
        /// The instance number of the server.
        /// </summary>
        public int ServerInstanceNumber
        {
            get { return _serverInstanceNo; }
        }


        /// <summary>
        /// Checks whether the current object is equal to another one.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>true if both objects are equal, otherwise false. false, if other is null.</returns>
        public bool IsEqual(ServerInfo other)
        {
            bool isEqual = false;

            if (other != null)
            {
                // The computer name is compared ignoring case, while the ID and instance number
                // must match exactly; a null other gives false.
                isEqual = (string.Compare(this._serverComputerName, other._serverComputerName, true) == 0) 
                          && (this._serverComputerID == other._serverComputerID)
                          && (this._serverInstanceNo == other._serverInstanceNo);
            }
            return isEqual;
        }

        /// <summary>
        /// Copies another server info object over this instance.
        /// </summary>
        /// <param name="other">The other instance. Nothing is done, if this parameter is null.</param>
        protected void Copy(ServerInfo other)
        {
            // Unlike the constructors, Copy does not check the name, and a null source changes
            // nothing.
            if (other != null)
            {
                this._serverComputerID = other._serverComputerID;
                this._serverComputerName = other._serverComputerName;
                this._serverInstanceNo = other._serverInstanceNo;
            }
        }

        /// <summary>
        /// Converts the object to a string.
        /// </summary>
        /// <returns>The object as a string.</returns>
        public override string ToString()
        {
            // Example: "Computer: HOST (5), Instance: 0".
            return string.Format("Computer: {0} ({1}), Instance: {2}",
                                 _serverComputerName,
                                 _serverComputerID,
                                 _serverInstanceNo);
        }
    }
}
