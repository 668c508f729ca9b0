namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Queries a registration service at an explicit host and port.
    /// </summary>
    public interface IRegistrationServiceClient
    {
        /// <summary>
        /// Gets the comm server list without creating the reg server first.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="portNumber">The port number.</param>
        CommSvcClientInfo[] GetCommSvcList(string serverName, int portNumber);

        /// <summary>
        /// Determines whether the server is alive.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="portNumber">The port number.</param>
        /// <returns>
        ///     <c>true</c> if the specified server name is server alive; otherwise, <c>false</c>.
        /// </returns>
        bool IsServerAlive(string serverName, int portNumber);
    }
}
