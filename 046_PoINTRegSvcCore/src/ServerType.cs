namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// The part a server plays in the cluster, mapped to and from the registration
    /// service's ClusterStatus.
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// The server works on its own
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// The server runs the cluster service
        /// </summary>
        ClusterServer,

        /// <summary>
        /// The server is a member of the cluster
        /// </summary>
        ClusterClient
    }
}
