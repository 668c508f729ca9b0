/*
 * Declares a contract whose single member returns an array of CommSvcClientInfo entries.
 */
using System.Runtime.Remoting.Channels;
using PoINT.ClusterSvc;
using PoINT.Net;
using System.Xml.Serialization;
using System.Net.Security;

namespace PoINT.ClusterSvc.Core
{
    public interface IRegSvcClient
    {
        CommSvcClientInfo[] GetCommSvcList();
    }
}
