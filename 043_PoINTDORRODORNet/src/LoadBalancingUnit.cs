/*
 * Presents a single server name as an IProductionUnit that reports itself as a load-balancing
 * unit. Jobs added through it go straight to the ConnectionManager, and the unit does not register
 * or poll them itself. Identity comes from a ServerInfo built once in the constructor, and
 * ServerName, Device and both IsEqual overloads read it. The device and license objects are stored
 * as passed in and returned on request.
 */
using System;

namespace PoINT.DORRODOR.Net
{
    public class LoadBalancingUnit : IProductionUnit
    {
        private ConnectionManager _connection;
        private ServerInfo _serverInfo;
        private PoINT.Net.Device _device;
        private LicenseInfo _licenseInfo;

        /// <summary>
        /// The connection and a non-empty server name are required; device and licenseInfo are not
        /// checked and are kept as given, so Device and LicenseInfo can carry a null from the
        /// caller.
        /// </summary>
        internal LoadBalancingUnit(ConnectionManager connection, string serverName, PoINT.Net.Device device, LicenseInfo licenseInfo)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (string.IsNullOrEmpty(serverName))
            {
                throw new ArgumentNullException("serverName");
            }
            _connection = connection;
            // The identity wraps a core ServerInfo made from the server name and two fixed
            // numbers; ServerNumber, used by IsEqual(string, int), comes from this object rather
            // than from any server query.
            _serverInfo = new ServerInfo(new PoINT.Net.ServerInfo(serverName, long.MaxValue - 2L, -1));
            _device = device;
            _licenseInfo = licenseInfo;
        }

        #region IProductionUnit Members

        /// <summary>
        /// The single-argument overload starts the job at once by passing true to the two-argument
        /// form.
        /// </summary>
        void IProductionUnit.AddJob(Job job)
        {
            ((IProductionUnit)this).AddJob(job, true);
        }

        void IProductionUnit.AddJob(Job job, bool startImmediatly)
        {
            // Placement is left to the ConnectionManager; this unit keeps no job of its own, and
            // nothing here copies registered data back into the job.
            _connection.AddJob(job, startImmediatly);
        }

        DefaultInfo IProductionUnit.DefaultInfo
        {
            get 
            {
                return null;
            }
        }

        Device IProductionUnit.Device
        {
            get 
            {
                // A new Device wrapper is built on every read, pairing the stored core device with
                // this unit's identity.
                return new Device(_device, _serverInfo);
            }
        }

        Job IProductionUnit.GetJobByJobNumber(int jobNumber)
        {
            return null;
        }

        void IProductionUnit.GetLogFile(Job job, string targetPath)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IProductionUnit.GetLogFile(Job job, System.IO.Stream outputStream)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IProductionUnit.IsClusterUnit
        {
            get 
            {
                return false;
            }
        }

        /// <summary>
        /// This is the only flag that separates this class from ProductionUnit, which answers false
        /// here.
        /// </summary>
        bool IProductionUnit.IsLoadBalancingUnit
        {
            get
            {
                return true;
            }
        }

        bool IProductionUnit.IsEqual(IProductionUnit other)
        {
            bool equal = false;
            // Only another LoadBalancingUnit can match, so a ProductionUnit with the same server
            // name always compares unequal.
            LoadBalancingUnit otherUnit = other as LoadBalancingUnit;
            if (otherUnit != null)
            {
                equal = this._serverInfo.IsEqual(otherUnit._serverInfo);
            }
            return equal;
        }

        bool IProductionUnit.IsEqual(string serverName, int instanceNumber)
        {
            bool equal = false;
            if (!string.IsNullOrEmpty(serverName))
            {
                // The name is compared case-insensitively; unlike ProductionUnit, "." and
                // "localhost" are not mapped to the machine name, so they match only a unit built
                // with that literal name.
                equal = string.Compare(serverName, _serverInfo.ServerName, true) == 0 && instanceNumber == _serverInfo.ServerNumber;
            }
            return equal;
        }

        bool IProductionUnit.IsJobSplittingSelectable
        {
            get 
            {
                return false;
            }
        }

        Job[] IProductionUnit.Jobs
        {
            get 
            {
                return null;
            }
        }

        StatusInfo IProductionUnit.LastStatus
        {
            get 
            {
                return null;
            }
        }

        LicenseInfo IProductionUnit.LicenseInfo
        {
            get 
            {
                return _licenseInfo;
            }
        }

        bool IProductionUnit.LockJob(Job job)
        {
            return false;
        }

        void IProductionUnit.ModifyJob(Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IProductionUnit.RemoveJob(Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IProductionUnit.SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        string IProductionUnit.ServerName
        {
            get 
            {
                // The name comes from the ServerInfo built in the constructor.
                return _serverInfo.ServerName;
            }
        }

        void IProductionUnit.SetJobStatus(int[] jobNumberList, JobAction action)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IProductionUnit.UnlockJob(Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IProductionUnit.UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion
    }
}
