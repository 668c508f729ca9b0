using System;
using PoINT.Tools.Logging;
using System.Collections.Generic;
using PoINT.Net;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Defines the functionality of a communication setting when connecting
    /// to the PoINT Publisher NG service.
    /// </summary>
    public interface ICommunicationClient : IDisposable
    {
        /// <summary>
        /// Is fired when a new server has been added to the network
        /// </summary>
        event ProductionUnitEventHandler ProductionUnitAdded;
        
        /// <summary>
        /// Is fired when a server has been removed from the network
        /// </summary>
        event ProductionUnitEventHandler ProductionUnitRemoved;
        
        /// <summary>
        /// Is fired when a notification has been received from one of the servers.
        /// </summary>
        event RemoteEventHandler NotificationReceived;

        /// <summary>
        /// Adds a new job (needs to have the status INACTIVE). See FindServerById to choose the right server for this job.
        /// </summary>
        /// <param name="job">To job to be added.</param>
        void AddJob(Job job);

        /// <summary>
        /// Adds a new job (needs to have the status INACTIVE) and immediatly activates (set status to FormatInPreparation)
        /// the job if startImmediatly equals true. 
        /// </summary>
        /// <param name="job">To job to be added.</param>
        /// <param name="startImmediatly">Indicator if the current job should be started immediatly (set JobStatus to FormatInPeparation).</param>
        void AddJob(Job job, bool startImmediatly);

        /// <summary>
        /// Determines whether the server is alive at the specified server name (connect).
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="portNumber">The port number.</param>
        /// <returns>True if the server is alive and can receive messages.</returns>
        bool IsRegistrationServerAlive(string serverName, int portNumber);

        /// <summary>
        /// Returns a list of all production units that are currently recognized by this client.
        /// Use to retrieve a server object from a ServerId (DORRODOR 1.2)
        /// </summary>
        /// <value>An array of servers.</value>
        IProductionUnit[] ProductionUnits { get; }

        /// <summary>
        /// Gets a list of production units with the possibility to include load balancing units.
        /// </summary>
        /// <param name="includeLoadBalancing">if set to <c>true</c> [include load balancing].</param>
        /// <returns>List of production units.</returns>
        IProductionUnit[] GetProductionUnits(bool includeLoadBalancing);

        /// <summary>
        /// Gets the production unit by id (to find out about ServerInfo see Device.get_ServerInfo).
        /// </summary>
        /// <param name="serverInfo">Information hold by the Device object.</param>
        /// <returns>The server found or null if no server with this ID was found.</returns>
        IProductionUnit GetProductionUnitById(ServerInfo serverInfo);

        /// <summary>
        /// Gets the production unit by id (to find out about StatusInfo see Device.LastStatus).
        /// </summary>
        /// <param name="statusInfo">Information hold by the Device object.</param>
        /// <returns>The server found or null if no server with this ID was found.</returns>
        IProductionUnit GetProductionUnitById(StatusInfo statusInfo);

        /// <summary>
        /// Gets the production unit by id (ServerName and InstanceNumber are used)
        /// </summary>
        /// <param name="device">The Device object.</param>
        /// <returns>The server found or null if no server with this ID was found.</returns>
        IProductionUnit GetProductionUnitById(Device device);

        /// <summary>
        /// Gets the production unit by id ( uses ServerInfo to identify server ). 
        /// </summary>
        /// <param name="job">The job to match with.</param>
        /// <returns>The server found or null if no server with this ID was found.</returns>
        IProductionUnit GetProductionUnitById(Job job);

        /// <summary>
        /// Gets the production unit by id ( uses ServerInfo to identify server ). 
        /// </summary>
        /// <param name="jobId">The job id to match with.</param>
        /// <returns>The server found or null if no server with this ID was found.</returns>
        IProductionUnit GetProductionUnitById(JobId jobId);

        /// <summary>
        /// Controls the host where to send communication requests to (Standard is localhost 8899)
        /// </summary>
        /// <param name="computerName">Name of the new host to connect to</param>
        /// <param name="portNumber">port for the new host</param>
        void SelectRegistrationServer(string computerName, int portNumber);
    }
}
