/*
 * Runs the PublisherSDK executable's entry point in-process against a Communication Server and a
 * registration service on one free loopback port. The constructor points Mono's registry at a
 * per-process store, writes the port to the CommSvr key, starts both services and sets SdkLogic's
 * private registration port to the same value. It then polls ServerInfo until the server answers.
 * xUnit builds a new instance for each test, so every test gets its own server, folder and log.
 * Tests call Main with command-line arguments and check its exit code, its log and the server's
 * jobs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using Microsoft.Win32;
using PoINT.DORRODOR.Net.Tests;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Xunit;

namespace PublisherSDK.Tests
{
    // The Communication Server (022's ConnectionServer with the engine stand-in) on a free loopback
    // port, the registration service served on the same port, and PublisherSDK's Main against them.
    public class SdkLogicTests : IDisposable
    {
        /// <summary>
        /// Loaded once for the class; its EntryPoint is the SDK's Main.
        /// </summary>
        private static readonly Assembly Sdk = Assembly.Load("PublisherSDK");
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "sdk-" + Guid.NewGuid().ToString("N"));
        private readonly IDisposable m_connectionServer;
        private readonly MarshalByRefObject m_registration;
        private readonly ICommunicationServer m_server;

        public SdkLogicTests()
        {
            Directory.CreateDirectory(m_dir);
            // Set before the registry is touched, so the port is written to the per-process store
            // rather than the machine's registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "sdk-registry-" + Process.GetCurrentProcess().Id));
            int port = Loopback.FreePort();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
            {
                key.SetValue("Port", port);
            }
            m_connectionServer = (IDisposable)Activator.CreateInstance(typeof(PoINT.CommSvc.MainClass).Assembly.GetType("PoINT.CommSvc.ConnectionServer"), true);
            m_registration = Loopback.ServeRegistration(m_dir, "<ServerInstance Name=\"localhost\" PortNumber=\"" + port + "\" />");
            // Set by reflection so the SDK contacts the registration service on this test's port;
            // being static, the value stays until the next constructor overwrites it.
            Sdk.GetType("Publisher.SDK.SdkLogic").GetField("_registrationServerPort", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, port);

            // The server is published once ConnectionServer has started it in the background.
            m_server = (ICommunicationServer)Activator.GetObject(typeof(ICommunicationServer), "tcp://127.0.0.1:" + port + "/Server.rem");
            // Polls every 200 ms; IsPublished maps a RemotingException to false, and the Assert
            // fails the constructor after 20 seconds.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!IsPublished())
            {
                Assert.True(DateTime.Now < end);
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            // Registration is disconnected before the server is stopped; deleting the folder also
            // removes the SDK log.
            RemotingServices.Disconnect(m_registration);
            m_connectionServer.Dispose();
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void SubmittedJobListIsRefusedForTheLicence()
        {
            string log = Path.Combine(m_dir, "sdk.log");
            // SampleJobList.txt is taken from the working directory and made absolute; exit code 1
            // and the "Create job failed" line show the job was refused.
            int exitCode = RunSdk("-Computer", "localhost", "-List", Path.GetFullPath("SampleJobList.txt"), "-Log", log);

            Assert.Equal(1, exitCode);
            Assert.Contains("ERROR\t: ", File.ReadAllText(log));
            Assert.Contains("Create job failed: ", File.ReadAllText(log));
        }

        [Fact]
        public void AJobListTheReaderRefusesEndsWithError()
        {
            string list = Path.Combine(m_dir, "list.txt");
            // A one-job list with a COLOR line, for which the SDK must return exit code 1.
            File.WriteAllText(list, "JOB \"img.iso\"\nCOLOR red\n");
            string log = Path.Combine(m_dir, "sdk.log");

            Assert.Equal(1, RunSdk("-Computer", "localhost", "-List", list, "-Log", log));
        }

        [Fact]
        public void CancelRemovesTheJob()
        {
            // The job is added over the connection for this process's id, the same key used
            // afterwards to check that it is gone.
            IConnection connection = m_server.GetConnection(Process.GetCurrentProcess().Id);
            Job job = new Job();
            job.Type = JobType.Publisher;
            job.NumCopies = 1;
            job.MediaType = new MediaType(MediaTypes.CD_R, 700);
            Job.JobId jobId = connection.AddJob(job);

            string log = Path.Combine(m_dir, "sdk.log");
            // Only the job number goes on the command line; exit code 0, the RemoveJob log line
            // and a null lookup by the full JobId together show the cancel reached the server.
            int exitCode = RunSdk("-Computer", "localhost", "-CancelJob", jobId.JobNumber.ToString(), "-Log", log);

            Assert.Equal(0, exitCode);
            Assert.Contains("RemoveJob: " + jobId.JobNumber, File.ReadAllText(log));
            Assert.Null(m_server.GetConnection(Process.GetCurrentProcess().Id).GetJobByJobId(jobId));
        }

        private static int RunSdk(params string[] args)
        {
            // Main's string array is wrapped as its single parameter, and the result is cast to
            // int as the exit code.
            return (int)Sdk.EntryPoint.Invoke(null, new object[] { args });
        }

        private bool IsPublished()
        {
            try
            {
                // Any non-null ServerInfo counts as published; exceptions other than
                // RemotingException are not caught and fail the constructor.
                return m_server.ServerInfo != null;
            }
            catch (RemotingException)
            {
                return false;
            }
        }
    }
}
