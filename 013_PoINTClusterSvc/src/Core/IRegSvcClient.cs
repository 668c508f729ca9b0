using System.Runtime.Remoting.Channels;
using PoINT.ClusterSvc;
using PoINT.Security;
using PoINT.Net;
using PoINT.Instrumentation;
using PoINT.Extensibility;
using System.Xml.Serialization;
using PoINT.Security.Utility;
using System.Net.Security;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Client-side access to the registration service for listing communication services.
    /// </summary>
    public interface IRegSvcClient
    {
        CommSvcClientInfo[] GetCommSvcList();
    }
}
