using System;

namespace PoINT.Net
{
    //Do not derive this SDK class from IDisposable as it will break the remoting functionality!!
    /// <summary>
    /// Main access point for a LightScribe Print Engine Server. 
    /// Use this interface to request a new connection to be used
    /// for sending your actual data.
    /// </summary>
    public interface ICommunicationServer
    {

        /// <summary>
        /// Requests a unique access object for a specific client.
        /// </summary>
        /// <param name="clientAddress"></param>
        /// <param name="processId"></param>
        /// <returns>The object to be used for accessing the Print Engine Server.</returns>
        IConnection GetConnection(string clientAddress, int processId);

        /// <summary>
        /// Requests a unique access object for a specific client.
        /// </summary>
        /// <param name="processId"></param>
        /// <returns>The object to be used for accessing the Print Engine Server.</returns>
        IConnection GetConnection(int processId);

        /// <summary>
        /// To get connection from PE server. Compatibility get connection with sdk &lt; version 3.20
        /// To get connection from PU server. Compatibility get connection when inner connection is used.
        /// </summary>
        /// <param name="clientProcessID">p id of the Interface_</param>
        /// <param name="isClusterServerConnecting">Indicator whether the interface is for CS or not_</param>
        /// <returns>The object to be used for accessing the Print Engine Server.</returns>
        IConnection GetConnection(int clientProcessID, Boolean isClusterServerConnecting);

        /// <summary>
        /// Returns the server ID of the server object.
        /// </summary>
        ServerInfo ServerInfo
        {
            // Gives the identity of this server; other types such as JobId and the notification
            // arguments carry it too.
            get;
        }

        /// <summary>
        /// Get path for transfering file on server
        /// </summary>
        string TempFilePathOnServer
        {
            // Gives the server-side folder where transferred files are placed.
            get;
        }

        /// <summary>
        /// Get path where app data for Application is held
        /// </summary>
        string ServerPath
        {
            // Gives the server-side folder that holds the application data.
            get;
        }

        /// <summary>
        /// To change cluster setting for PE server.
        /// To change cluster setting for PU server also.
        /// </summary>
        /// <param name="computerName">computer name of the connection</param>
        /// <param name="isClusterServer">cluster or not </param>
        void SetClusterServer(string computerName, bool isClusterServer);
    }
} // ICommunicationServer
