/*
 * Starts the real ConnectionServer, an internal type created by reflection, and reaches its
 * CommunicationServer over .NET Remoting TCP to run one job to Finished. The constructor's order
 * matters: the registry path variable and the Port value must be in place before the server is
 * created, since the server listens on the port configured there. Dispose stops the server and
 * deletes the temporary registry directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;
using Microsoft.Win32;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Xunit;

namespace PoINT.CommSvc.Tests
{
    public class ConnectionServerTests : IDisposable
    {
        private readonly IDisposable m_connectionServer;
        private readonly int m_port;
        private readonly string m_registry;

        public ConnectionServerTests()
        {
            // The port setting lives in a registry of the test's own, not in the machine's.
            m_registry = Path.Combine(Path.GetTempPath(), "CommSvc.Tests." + Process.GetCurrentProcess().Id);
            // This is set before the key is written, so the Port value lands under the temporary
            // directory.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", m_registry);
            m_port = GetFreePort();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
            {
                key.SetValue("Port", m_port);
            }

            Type connectionServer = typeof(MainClass).Assembly.GetType("PoINT.CommSvc.ConnectionServer");
            // Passing true lets Activator use a non-public constructor.
            m_connectionServer = (IDisposable)Activator.CreateInstance(connectionServer, true);
        }

        public void Dispose()
        {
            m_connectionServer.Dispose();
            Directory.Delete(m_registry, true);
        }

        [Fact]
        public void JobAddedOverRemotingReachesFinished()
        {
            // GetObject only builds a proxy; nothing is contacted until the first call.
            ICommunicationServer server = (ICommunicationServer)Activator.GetObject(typeof(ICommunicationServer), "tcp://127.0.0.1:" + m_port + "/Server.rem");
            IConnection connection = null;
            DateTime end = DateTime.Now.AddSeconds(20);
            while (connection == null)
            {
                // The server is published once ConnectionServer has started it in the background.
                try
                {
                    connection = server.GetConnection(Process.GetCurrentProcess().Id);
                }
                catch (RemotingException)
                {
                    // After 20 seconds the test fails here instead of retrying forever.
                    Assert.True(DateTime.Now < end);
                    Thread.Sleep(200);
                }
            }

            Job job = new Job();
            job.Type = JobType.Publisher;
            job.NumCopies = 1;
            job.MediaType = new MediaType(MediaTypes.CD_R, 700);
            Job.JobId jobId = connection.AddJob(job);

            JobState state = JobState.Virginal;
            end = DateTime.Now.AddSeconds(30);
            while (state != JobState.Finished && DateTime.Now < end)
            {
                ServerNotificationEventArgs args = connection.GetNotification();
                Job changed = args == null ? null : args.Element as Job;
                // The null check comes first because GetNotification may return nothing or an
                // element that is not a Job.
                if (changed != null && args.MessageId == MessageType.JobChanged && changed.Id.IsEqual(jobId))
                {
                    state = changed.State;
                }
            }
            Assert.Equal(JobState.Finished, state);
            connection.Dispose();
        }

        private static int GetFreePort()
        {
            // Port 0 makes the system pick a free port, which is read back and released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
