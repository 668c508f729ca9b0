/*
 * IClusterCore supplies the current production-unit list and cluster parameters.
 * IProductionUnitConnector adds jobs and maps a part job ID back to its master job ID. It also
 * relays notifications and operator replies and refreshes its view of the unit list and the
 * parameters. Because the connector is IDisposable, its owner must dispose it.
 */
using System;
using System.Security.Principal;
using PoINT.Net;
using PoINT.Net.Enums;

namespace PoINT.ClusterSvc.Core
{
    public interface IClusterCore
    {
        IProductionUnit[] GetProductionUnitList();
        ClusterParameters GetClusterParameters();
    }

    public interface IProductionUnitConnector : IDisposable
    {
        event ServerNotificationEventHandler NotificationReceived;

        int AddJob(Job job, SecurityIdentifier ClientSID, Boolean startImmediatly);
        int AddJob(Job job, IProductionUnit productionUnit, SecurityIdentifier ClientSID, Boolean startImmediatly);
        Job.JobId GetMasterJobID(Job.JobId partJobID);
        
        void SetNotification(ServerNotificationEventArgs args);
        void SendOIReply(OIReplyCode replyCode, String projectListPath, String serverComputerName, String clientComputerName, String targetComputer, Int32 jobNo);

        void UpdateProductionUnitList();
        void UpdateClusterParameters();
    }
}
