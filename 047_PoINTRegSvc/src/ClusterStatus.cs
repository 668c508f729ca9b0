/*
 * Names the cluster role a server ticket reports; zero, the default value, means no role was set.
 */
namespace PoINT.RegSvc
{
    public enum ClusterStatus
    {
        NotSet = 0,
        Server = 1,
        Client = 2
    }
}
