using System;
using PoINT.Net;
using PoINT.Net.Enums;
using System.Security.Principal;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Delegate which defines the function for sending a progress message
    /// </summary>
    public delegate void SendProgressMessageHandler(Job job);
    
    /// <summary>
    /// Delegate which defines the function for sending a GetFiles message
    /// </summary>
    public delegate void SendGetFilesMessageHandler(Job job, IFileRequest fileRequest);
}
