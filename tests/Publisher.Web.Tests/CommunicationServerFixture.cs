using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Microsoft.Win32;
using PoINT.CommSvc;
using PoINT.Net;

namespace Publisher.Web.Tests
{
  // The Communication Server (022's ConnectionServer) hosted in this process on a free port. The
  // site connects to tcp://127.0.0.1:8089/Server.rem; a client channel ahead of tcp takes those
  // calls to the free port instead, so no test uses the real port.
  public sealed class CommunicationServerFixture : IDisposable
  {
    private const string SiteUrl = "tcp://127.0.0.1:8089/";

    private readonly string registry;
    private readonly IDisposable server;
    private readonly RedirectChannel redirect;

    public CommunicationServerFixture()
    {
      // The port setting lives in a registry of the test's own, not in the machine's.
      registry = Path.Combine(Path.GetTempPath(), "Publisher.Web.Tests." + Process.GetCurrentProcess().Id);
      Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
      string url = "tcp://127.0.0.1:" + FreePort() + "/";
      using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
      {
        key.SetValue("Port", new Uri(url).Port);
      }
      server = (IDisposable)Activator.CreateInstance(typeof(MainClass).Assembly.GetType("PoINT.CommSvc.ConnectionServer"), true);
      redirect = new RedirectChannel(url);
      ChannelServices.RegisterChannel(redirect, false);

      // The server is published once ConnectionServer has started it in the background.
      ICommunicationServer published = (ICommunicationServer)Activator.GetObject(typeof(ICommunicationServer), url + "Server.rem");
      DateTime end = DateTime.Now.AddSeconds(20);
      while (true)
      {
        try
        {
          Xunit.Assert.NotNull(published.ServerInfo);
          break;
        }
        catch (RemotingException) when (DateTime.Now < end)
        {
          Thread.Sleep(200);
        }
      }
    }

    public void Dispose()
    {
      ChannelServices.UnregisterChannel(redirect);
      server.Dispose();
      Directory.Delete(registry, true);
    }

    private static int FreePort()
    {
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    private sealed class RedirectChannel : IChannelSender
    {
      private readonly TcpClientChannel tcp = new TcpClientChannel("redirect tcp", null);
      private readonly string url;

      public RedirectChannel(string url)
      {
        this.url = url;
      }

      public string ChannelName
      {
        get { return "redirect"; }
      }

      public int ChannelPriority
      {
        get { return 10; }
      }

      public string Parse(string url, out string objectURI)
      {
        return tcp.Parse(url, out objectURI);
      }

      public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
      {
        objectURI = null;
        if (url == null || !url.StartsWith(SiteUrl))
        {
          return null;
        }
        return tcp.CreateMessageSink(this.url + url.Substring(SiteUrl.Length), remoteChannelData, out objectURI);
      }
    }
  }
}
