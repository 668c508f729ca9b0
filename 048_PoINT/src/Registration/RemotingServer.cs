/*
 * Sets process-wide Remoting lease defaults before loading the Remoting configuration from this
 * AppDomain's config file, so objects it registers get these short leases.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using PoINT.RegSvc;

namespace PoINT.Registration {
    public class RemotingServer {
        public RemotingServer() {
            // Set the lifetime properties.
            LifetimeServices.LeaseTime = TimeSpan.FromSeconds(5);
            // Each incoming call renews a lease with less than two seconds left back up to two
            // seconds.
            LifetimeServices.RenewOnCallTime = TimeSpan.FromSeconds(2);
            LifetimeServices.SponsorshipTimeout = TimeSpan.FromSeconds(4);

            // Register the Remoting Service
            string path = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // Passing true asks Remoting to ensure security for the configured channels.
            RemotingConfiguration.Configure(path, true);
            CommSvcServerList svr = CommSvcServerList.GetInstance();
        }
    }
}
