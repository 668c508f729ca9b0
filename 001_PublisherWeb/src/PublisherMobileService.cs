/*
 * Exposes a SOAP web service that lets mobile clients log in, check one disc publishing device and
 * list its jobs. Login checks the credentials, registers a new GUID session with the
 * CommunicationManager kept in application state, and returns that GUID. GetStatus, GetJobList and
 * Logout take that id and reach the same shared manager to find or drop the session's connection.
 * Status and jobs come only from the connection's first production unit. Library enums and jobs
 * are translated into the service's own nested structs and enums before they are returned.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Collections.Generic;

using PoINT.Net;
using Publisher.Web;
using System.Security.Principal;
using System.IO;
using PoINT.Net.Enums;


[WebService(Namespace = "http://publisher.example/PublisherMobile/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class PublisherMobileService : System.Web.Services.WebService
{
    public PublisherMobileService()
    {
    }

    [WebMethod]
    public String Login(String userName, String password)
    {
        // Stays null when any step fails: rejected credentials, no Windows identity, or no
        // CommunicationManager in application state.
        String result = null;

        if(NativeLogin.Authenticate(userName, password))
        {
            WindowsIdentity userIdentity = NativeLogin.LogonUser(userName, password);
            if (userIdentity != null)
            {
                CommunicationManager commManager = Application["CommunicationManager"] as CommunicationManager;
                if (commManager != null)
                {
                    // The GUID string is both the key registered with the manager, along with the
                    // client's host address, and the value returned, so clients must send it back
                    // unchanged.
                    Guid temp = Guid.NewGuid();
                    commManager.Connect(temp.ToString(), Context.Request.UserHostAddress);
                    result = temp.ToString();
                }
            }
        }

        return result;

    }

    [WebMethod]
    public void Logout(String sessionId)
    {
        // A null or empty id, or a missing manager, is silently ignored.
        if (!String.IsNullOrEmpty(sessionId))
        {
            CommunicationManager commManager = Application["CommunicationManager"] as CommunicationManager;
            if (commManager != null)
            {
                commManager.Disconnect(sessionId);
            }

        }
    }


    [WebMethod]
    public StatusInfo GetStatus(String sessionId)
    {
        // Returned as is when the session, connection or device is missing: Name null, Type
        // Unknown (0) and Status the default ServerState value.
        StatusInfo result = new StatusInfo();
        if (!String.IsNullOrEmpty(sessionId))
        {
            IConnection con = this.GetConnectionForSession(sessionId);
            if (con != null)
            {
                IProductionUnit[] unit = con.ProductionUnits;
                // Only the first production unit is read, and the Device check avoids reading
                // properties of a unit that has no device attached.
                if ((unit.Length > 0) && unit[0].Device != null)
                {
                    result.Name = unit[0].Device.Name;
                    result.Type = this.MapType(unit[0].Device.AutoloaderType);
                    result.Status = unit[0].LastStatus.ServerStatus;
                }

            }
        }
        return result;
    }

    /// <summary>
    /// Maps the five listed autoloader types to the same-named DeviceType values; any other value
    /// yields Unknown.
    /// </summary>
    private DeviceType MapType(AutoloaderType autoloaderType)
    {
        DeviceType type = DeviceType.Unknown;
        switch (autoloaderType)
        {
            case AutoloaderType.Primera_DP_II:
                type = DeviceType.Primera_DP_II;
                break;
            case AutoloaderType.Primera_DP_PRO:
                type = DeviceType.Primera_DP_PRO;
                break;
            case AutoloaderType.Primera_DP_XR:
                type = DeviceType.Primera_DP_XR;
                break;
            case AutoloaderType.Primera_DP_XRP:
                type = DeviceType.Primera_DP_XRP;
                break;
            case AutoloaderType.Primera_DP_PRO_XI:
                type = DeviceType.Primera_DP_PRO_XI;
                break;
            default:
                type = DeviceType.Unknown;
                break;
        }

        return type;
    }

    [WebMethod]
    public Job[] GetJobList(String sessionId)
    {
        // An empty array, not null, goes back when the session, connection or production units are
        // missing.
        List<Job> result = new List<Job>();

        if (!String.IsNullOrEmpty(sessionId))
        {

            IConnection con = this.GetConnectionForSession(sessionId);
            if (con != null)
            {
                IProductionUnit[] unit = con.ProductionUnits;
                if ((unit.Length > 0))
                {
                    // Jobs keep the order in which the first unit's Jobs collection yields them.
                    foreach (PoINT.Net.Job j in unit[0].Jobs)
                    {
                        result.Add(this.AddServiceJob(j));
                    }
                }

            }
        }

        return result.ToArray();
    }


    /// <summary>
    /// Copies one library job into the service's Job struct; a null job yields a default Job with
    /// zero counts, null strings and status Unknown.
    /// </summary>
    private Job AddServiceJob(PoINT.Net.Job job)
    {
        Job result = new Job();

        if (job != null)
        {
            result.JobNumber = job.Id.JobNumber;
            result.NumberComplected = job.NumDone;
            result.NumberOfDiscs = job.NumCopies;

            result.Status = this.MapJobState(job.State);

            // Only the file name part is kept, so "C:\images\disc.iso" becomes "disc.iso".
            result.FileName = Path.GetFileName(job.ImageFile);
            result.UserName = job.User;

        }

        return result;
    }

    /// <summary>
    /// Virginal maps to Unknown and Failed to Error, while the rest map by name; states without a
    /// case fall to default and stay Unknown. FormatStopped, RecordingStandby and CleanUpStopped
    /// are not produced by this mapping.
    /// </summary>
    private JobStatus MapJobState(JobState jobState)
    {
        JobStatus status = JobStatus.Unknown;

        switch (jobState)
        {
            case JobState.Virginal :
                status = JobStatus.Unknown;
                break;
            case JobState.Finished:
                status = JobStatus.Finished;
                break;
            case JobState.Failed:
                status = JobStatus.Error;
                break;
            case JobState.Standby :
                status = JobStatus.Standby;
                break;
            case JobState.FormatInPreparation:
                status = JobStatus.PreparingFormatting;
                break;
            case JobState.FormatInProgress:
                status = JobStatus.Formatting;
                break;
            case JobState.FormatComplete:
                status = JobStatus.Formatted;
                break;
            case JobState.RecordingInProgress:
                status = JobStatus.Recording;
                break;
            case JobState.RecordingStopping:
                status = JobStatus.RecordingStopped;
                break;
            case JobState.CleanUp:
                status = JobStatus.CleanUp;
                break;
            case JobState.CleanUpFailed :
                status = JobStatus.CleanUpFailed;
                break;
            default :
                break;
        }

        return status;
    }


    /// <summary>
    /// Returns null for an empty id or a missing manager; otherwise it returns whatever the manager
    /// holds for that id.
    /// </summary>
    private IConnection GetConnectionForSession(String sessionId)
    {
        IConnection result = null;

        if (!String.IsNullOrEmpty(sessionId))
        {
            CommunicationManager commManager = Application["CommunicationManager"] as CommunicationManager;
            if (commManager != null)
            {
                result = commManager.GetConnectionForSession(sessionId);
            }
        }

        return result;
    }





    /// <summary>
    /// The device summary returned by GetStatus, built from the first production unit's device and
    /// its last reported server status.
    /// </summary>
    public struct StatusInfo
    {
        private ServerState _status;
        private String _deviceName;
        private DeviceType _deviceType;

        public String Name
        {
            get
            {
                return _deviceName;
            }
            set
            {
                _deviceName = value;
            }
        }

        public ServerState Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public DeviceType Type
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
            }
        }
    }

    /// <summary>
    /// Unknown is 0, so a default StatusInfo or an unmapped autoloader reports Unknown.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        Primera_DP_II,
        Primera_DP_PRO,
        Primera_DP_XR,
        Primera_DP_XRP,
        Primera_DP_PRO_XI,

    }

    /// <summary>
    /// One job as returned by GetJobList. NumberComplected holds the library job's NumDone and
    /// NumberOfDiscs its NumCopies.
    /// </summary>
    public struct Job
    {
        public int JobNumber;
        public String FileName;
        public String UserName;
        public int NumberOfDiscs;
        public int NumberComplected;
        public JobStatus Status;

    }

    /// <summary>
    /// Unknown is 0, matching the initial value MapJobState starts from and keeps for unmapped
    /// states. The later members take consecutive values from 1.
    /// </summary>
    public enum JobStatus
    {
        Unknown = 0,
        Finished,
        Error,
        Standby,
        PreparingFormatting,
        Formatting,
        FormatStopped,
        Formatted,
        Recording,
        RecordingStandby,
        RecordingStopped,
        CleanUp,
        CleanUpStopped,
        CleanUpFailed
    }


}
