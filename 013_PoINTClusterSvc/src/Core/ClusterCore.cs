/*
 * Ties together three parts: the remoting server that cluster clients call, the connections to
 * CommSvc services, and a cluster production unit that sits over them. The constructor loads the
 * CommSvc list from the registry client into the connection manager and wires its added, removed
 * and notification events. It then creates the cluster production unit over the server's
 * ServerInfo. CommSvc events refresh that unit's list and pass notifications on to it, while
 * notifications raised by the unit refresh the license and are relayed to connected clients
 * through ClusterServer. Connect publishes the server over .NET Remoting, and Dispose tears
 * everything down.
 */
using System;
using PoINT.ClusterSvc;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.ClusterSvc.Core;

namespace PoINT.ClusterSvc.Core
{
    public class ClusterCore : IClusterCore, IClientRequestHandler, IDisposable
    {
        #region Members

        private const string REMOTE_OBJECT_NAME = "Server.rem";
        private const string REMOTE_ADMIN_GUI_OBJECT_NAME = "ClusterSvcAdmin.rem";

        private ClusterServer _clusterServer = null;
        private CommSvcConnectionManager _commSvcConnectionMananger;
        private IProductionUnitConnector _productionUnit = null;
        private ServerNotificationEventHandler _serverNotificationReceivedEventHandler = null;
        private IRegSvcClient _regSvcClient;
        /// <summary>
        /// Read once in the constructor, so later configuration changes do not alter which units
        /// GetProductionUnits returns.
        /// </summary>
        private bool _isDeviceSelectionAllowed;
        #endregion


        #region Constructor and destructor

        /// <summary>
        /// Order matters here. _clusterServer must exist before the production unit, which takes
        /// its ServerInfo, and before UpdateLicense, which reads its connections. The connection
        /// manager is filled while _productionUnit is still null, so a ConnectionAdded raised
        /// during that call skips the production-unit refresh.
        /// </summary>
        public ClusterCore(IRegSvcClient regSvcClient)
        {
            if (regSvcClient == null)
            {
                throw new ArgumentNullException("regSvcClient");
            }

            _regSvcClient = regSvcClient;
            _clusterServer = new ClusterServer(this);
            _commSvcConnectionMananger = new CommSvcConnectionManager();
            InitializeConnectionManager();

            _serverNotificationReceivedEventHandler = new ServerNotificationEventHandler(IClusterCore_NotificationReceived);
            _productionUnit = new ClusterProductionUnit(this, _clusterServer.ServerInfo);
            _productionUnit.NotificationReceived += _serverNotificationReceivedEventHandler;
            ClusterAdministration.TempPathChanged += new EventHandler(ClusterAdministration_TempPathChanged);
            _isDeviceSelectionAllowed = GetClusterParameters().IsDeviceSelectionAllowed;

            UpdateLicense();
        }

        /// <summary>
        /// Unregisters the remoting object before disposing the server, and unhooks the
        /// notification handler before disposing the production unit; each field is then nulled, so
        /// a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_clusterServer != null)
            {
                Disconnect();
                _clusterServer.Dispose();
                _clusterServer = null;
            }

            if (_productionUnit != null)
            {
                _productionUnit.NotificationReceived -= _serverNotificationReceivedEventHandler;
                ((IDisposable)_productionUnit).Dispose();
                _productionUnit = null;
            }

            if (_commSvcConnectionMananger != null)
            {
                _commSvcConnectionMananger.Dispose();
                _commSvcConnectionMananger = null;
            }
        }

        #endregion


        #region Helper methods

        public void Connect()
        {
            if (_clusterServer != null)
            {
                // With custom errors off, remoting returns full exception details to remote
                // callers instead of a generic error.
                System.Runtime.Remoting.RemotingConfiguration.CustomErrorsMode = System.Runtime.Remoting.CustomErrorsModes.Off;

                // Publishes this existing instance; ClusterServer's InitializeLifetimeService
                // returns null, so the marshaled object does not expire.
                System.Runtime.Remoting.RemotingServices.Marshal(_clusterServer, REMOTE_OBJECT_NAME);
                ClusterInterfaces.Reporting.LogMessage(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Normal, ClusterInterfaces.LogMessageID.NetworkInterfaceCreated);

                // SingleCall makes remoting create a new ClusterAdministration for every remote
                // call.
                System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClusterAdministration), REMOTE_ADMIN_GUI_OBJECT_NAME, System.Runtime.Remoting.WellKnownObjectMode.SingleCall);
            }
        }

        public void Disconnect()
        {
            if (_clusterServer != null)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect(_clusterServer);
            }
        }

        #endregion


        #region IConnectionManager Members

        private void InitializeConnectionManager()
        {
            _commSvcConnectionMananger.ConnectionAdded += new CommSvcConnectionEventHandler(CommSvcConnectionMananger_ConnectionAdded);
            _commSvcConnectionMananger.ConnectionRemoved += new CommSvcConnectionEventHandler(CommSvcConnectionMananger_ConnectionRemoved);
            _commSvcConnectionMananger.NotificationReceived += new ServerNotificationEventHandler(CommSvcConnectionMananger_NotificationReceived);

            // Handlers are attached before the list is loaded, so connection events raised while
            // loading it reach this class.
            _commSvcConnectionMananger.UpdateClientList(_regSvcClient.GetCommSvcList());
        }

        void CommSvcConnectionMananger_ConnectionAdded(object sender, CommSvcConnectionEventArgs e)
        {
            ClusterInterfaces.Reporting.LogMessage(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Normal, ClusterInterfaces.LogMessageID.ConnectedToCommSvc, e.Connection.ServerName);

            try
            {
                // Picks one license count from the units of the new connection. The result is the
                // smallest non-negative value, unless the first unit reports a negative value:
                // that value then stays, since Math.Min never rises above it, and a negative value
                // after the first unit is ignored. Counts 3, -1, 2 give 2, and -1, 4 give -1.
                // Licensing is left untouched when the connection has no units.
                int maxLic = int.MaxValue;
                bool foundSmth = false;
                foreach (IProductionUnit pu in e.Connection.ProductionUnits)
                {
                    int lic = (int)pu.LicenseInfo.PublisherBuilderLicences;
                    if (lic >= 0)
                    {
                        maxLic = Math.Min(maxLic, lic);
                    }
                    else if (!foundSmth)
                    {
                        maxLic = lic;
                    }

                    foundSmth = true;
                }
                if (foundSmth)
                {
                    PoINT.ClusterSvc.Core.Licensing.GetInstance().SetLicense(maxLic);
                }
            }
            catch (Exception ex)
            {
                ClusterInterfaces.Reporting.LogException(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Error, ClusterInterfaces.LogMessageID.ErrorGetLicense, ex);
            }

            // After construction the list is refreshed and a DeviceAdded notification is raised
            // under this server's own ServerInfo, not the CommSvc's.
            if (_productionUnit != null)
            {
                _productionUnit.UpdateProductionUnitList();
                _productionUnit.SetNotification(new ServerNotificationEventArgs(_clusterServer.ServerInfo, MessageType.DeviceAdded));
            }
        }

        private void CommSvcConnectionMananger_ConnectionRemoved(object sender, CommSvcConnectionEventArgs e)
        {
            ClusterInterfaces.Reporting.LogMessage(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Normal, ClusterInterfaces.LogMessageID.ConnectionToCommSvcClosed, e.Connection.ServerName);

            if (_productionUnit != null)
            {
                _productionUnit.UpdateProductionUnitList();
                _productionUnit.SetNotification(new ServerNotificationEventArgs(_clusterServer.ServerInfo, MessageType.DeviceRemoved));
            }
        }

        private void CommSvcConnectionMananger_NotificationReceived(object sender, ServerNotificationEventArgs args)
        {
            ClusterInterfaces.Reporting.LogMessage(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Normal, ClusterInterfaces.LogMessageID.NotificationFromProductionUnitReceived, args.SenderId.ServerInstanceNumber, args.SenderId.ServerName, args.MessageId);

            if (_productionUnit != null)
            {
                // Only device changes rebuild the unit list. Every message except ServerShutdown
                // is handed on unchanged, so a CommSvc shutdown never reaches the cluster
                // production unit.
                if (args.MessageId == MessageType.DeviceAdded || args.MessageId == MessageType.DeviceRemoved)
                {
                    _productionUnit.UpdateProductionUnitList();
                }

                if (args.MessageId != MessageType.ServerShutdown)
                {
                    _productionUnit.SetNotification(args);
                }
            }
        }

        #endregion

        #region IClusterCore Members

        /// <summary>
        /// Collects every unit of every CommSvc connection regardless of device selection. Each
        /// read of ProductionUnits wraps the remote units in new CommSvcProductionUnit objects and
        /// yields an empty array if the remote call fails.
        /// </summary>
        IProductionUnit[] IClusterCore.GetProductionUnitList()
        {
            System.Collections.Generic.List<IProductionUnit> pus = new System.Collections.Generic.List<IProductionUnit>();
            foreach (CommSvcConnection con in _commSvcConnectionMananger.Connections)
            {
                pus.AddRange(con.ProductionUnits);
            }
            return pus.ToArray();
        }

        ClusterParameters IClusterCore.GetClusterParameters()
        {
            return GetClusterParameters();
        }
        #endregion


        #region IClientRequestHandler Members

        /// <summary>
        /// Handles notifications raised by the cluster production unit. The four job-related types
        /// recompute the license from the current job list first; the notification, of any type, is
        /// then relayed to connected clients.
        /// </summary>
        private void IClusterCore_NotificationReceived(object sender, ServerNotificationEventArgs args)
        {
            ClusterInterfaces.Reporting.LogMessage(this, ClusterInterfaces.LogType.Info, ClusterInterfaces.LogLevel.Debug, "Received notification from Load Balancing production unit. (Type: {0})", args.MessageId);

            switch (args.MessageId)
            {
                case MessageType.JobAdded:
                    UpdateLicense();
                    break;

                case MessageType.JobRemoved:
                    UpdateLicense();
                    break;

                case MessageType.JobChanged:
                    UpdateLicense();
                    break;

                case MessageType.JobListChanged:
                    UpdateLicense();
                    break;

            }

            _clusterServer.SendNotificationToClients(args);
        }

        /// <summary>
        /// The cluster production unit comes first. The individual CommSvc units follow only when
        /// device selection is allowed, so with it off clients see one unit, or none while
        /// _productionUnit is null.
        /// </summary>
        PoINT.Net.IProductionUnit[] IClientRequestHandler.GetProductionUnits()
        {
            System.Collections.Generic.List<PoINT.Net.IProductionUnit> pus = new System.Collections.Generic.List<PoINT.Net.IProductionUnit>();

            if (_productionUnit != null)
            {
                pus.Add((PoINT.Net.IProductionUnit)_productionUnit);
            }

            if (_isDeviceSelectionAllowed)
            {
                foreach (CommSvcConnection con in _commSvcConnectionMananger.Connections)
                {
                    foreach (IProductionUnit pu in con.ProductionUnits)
                    {
                        pus.Add(pu);
                    }
                }
            }

            return pus.ToArray();
        }

        void IClientRequestHandler.UpdateLicense()
        {
            UpdateLicense();
        }
        #endregion

        #region ClusterParameter handling

        /// <summary>
        /// Builds a fresh ClusterParameters from the stored configuration on every call.
        /// </summary>
        private ClusterParameters GetClusterParameters()
        {
            ClusterParameters parameters = new ClusterParameters();
            ClusterConfiguration config = ClusterConfigurationManager.GetConfiguration();

            if (config != null && config.Parameters != null)
            {   // The configuration exists.
                parameters.IsFailoverActivated = config.Parameters.ActivateFailover;
                parameters.FailoverReasons = MapIntToFailoverReasons(config.Parameters.FailoverReasons);
                parameters.TmpPath = config.Parameters.TemporaryPath;
                parameters.IsJobSplittingActivated = config.Parameters.ActivateJobSplitting;
                parameters.IsDeviceSelectionAllowed = config.Parameters.AllowDeviceSelection;
                parameters.MinimalExecutionTimeInMinutes = config.Parameters.MinimalExecutionTimeInMinutes;
                parameters.IsJobSplittingDeactivatable = config.Parameters.AllowJobSplittingDeactivation;
            }
            else
            {   // No configuration available. Setting defaults.
                // Defaults apply when the configuration or its Parameters section is missing:
                // failover on for all four reasons, job splitting on and deactivatable, device
                // selection allowed, 30 minutes minimal execution time. TmpPath keeps its default
                // value.
                parameters.IsFailoverActivated = true;
                parameters.FailoverReasons = FailoverReasons.BinEmptyOrFull | FailoverReasons.OutOfInk | FailoverReasons.ConnectionLost | FailoverReasons.DeviceStopped;
                parameters.IsJobSplittingActivated = true;
                parameters.IsDeviceSelectionAllowed = true;
                parameters.MinimalExecutionTimeInMinutes = 30;
                parameters.IsJobSplittingDeactivatable = true;
            }

            return parameters;
        }

        /// <summary>
        /// TempPathChanged is a static event, so this handler hangs on the ClusterAdministration
        /// type rather than on an instance.
        /// </summary>
        private void ClusterAdministration_TempPathChanged(object sender, EventArgs e)
        {
            if (_productionUnit != null)
            {
                _productionUnit.UpdateClusterParameters();
            }
        }

        /// <summary>
        /// Maps the stored integer bit by bit: 0x1 BinEmptyOrFull, 0x2 OutOfInk, 0x4
        /// ConnectionLost, 0x8 DeviceStopped. Other bits are ignored and 0 gives NotSet; for
        /// example, 5 (0x1|0x4) gives BinEmptyOrFull|ConnectionLost.
        /// </summary>
        private static FailoverReasons MapIntToFailoverReasons(int value)
        {
            FailoverReasons reasons = FailoverReasons.NotSet;

            if ((value & 0x1) != 0)
            {
                reasons |= FailoverReasons.BinEmptyOrFull;
            }
            if ((value & 0x4) != 0)
            {
                reasons |= FailoverReasons.ConnectionLost;
            }
            if ((value & 0x8) != 0)
            {
                reasons |= FailoverReasons.DeviceStopped;
            }
            if ((value & 0x2) != 0)
            {
                reasons |= FailoverReasons.OutOfInk;
            }

            return reasons;
        }
        #endregion

        #region Licensing

        /// <summary>
        /// Passes the cluster unit's jobs and the cluster server's client connections to the
        /// Licensing singleton. Nothing happens until the production unit exists, and the
        /// constructor calls this only after creating it.
        /// </summary>
        private void UpdateLicense()
        {
            if (_productionUnit != null)
            {
                Licensing.GetInstance().UpdateLicense(((PoINT.Net.IProductionUnit)_productionUnit).Jobs, _clusterServer.Connections);
            }
        }
        #endregion
    }
}
