/*
 * Static helpers shared by the DORRODOR tests. FreePort picks a port, and Listen registers a TCP
 * remoting server channel bound to one address. ServeCommunication starts ConnectionServer on a
 * port and waits until it has published Server.rem. ServeRegistration writes a server list file,
 * points the RegSvc assembly's private static fields at it, and publishes ClientListQuery. The
 * static constructor sets the registry path before any helper runs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Microsoft.Win32;

namespace PoINT.DORRODOR.Net.Tests
{
  // Remoting on loopback: a free port, a server channel bound to one loopback address, and the
  // registration service (048) hosted here as its remoting configuration hosts it, on its own server list.
  // The registry is the test process's own (Mono reads MONO_REGISTRY_PATH once, at the first access).
  internal static class Loopback
  {
    /// <summary>
    /// RegSvc is loaded by name because its types are reached only through reflection.
    /// </summary>
    private static readonly Assembly RegSvc = Assembly.Load("RegSvc");

    /// <summary>
    /// A static constructor runs before the first use of any Loopback member, and so before
    /// ServeCommunication writes the registry.
    /// </summary>
    static Loopback()
    {
      Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "dorrodor-registry-" + Process.GetCurrentProcess().Id));
    }

    public static int FreePort()
    {
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    public static TcpChannel Listen(string address, int port)
    {
      IDictionary props = new Hashtable();
      // Channel names must be unique within a process, so the address and port go into the name;
      // this lets the member and cluster channels coexist.
      props["name"] = "test " + address + ":" + port;
      props["port"] = port;
      props["bindTo"] = address;
      BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
      // With Full, the formatter also deserializes types that the Low level rejects, such as
      // object references that clients pass in.
      serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
      TcpChannel channel = new TcpChannel(props, null, serverSinkProvider);
      ChannelServices.RegisterChannel(channel, false);
      return channel;
    }

    // The Communication Server (022) on the given port; ConnectionServer publishes Server.rem from a background start.
    public static IDisposable ServeCommunication(int port)
    {
      using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
        key.SetValue("Port", port);
      IDisposable connectionServer = (IDisposable)Activator.CreateInstance(Type.GetType("PoINT.CommSvc.ConnectionServer, PoINT.CommSvc", true), true);
      Stopwatch started = Stopwatch.StartNew();
      // Waits up to 20 seconds for the background start and returns the server either way.
      while (RemotingServices.GetServerTypeForUri("Server.rem") == null && started.Elapsed.TotalSeconds < 20)
        Thread.Sleep(100);
      return connectionServer;
    }

    public static MarshalByRefObject ServeRegistration(string dir, string serverInstances)
    {
      string file = Path.Combine(dir, "ServerInstanceFile.xml");
      File.WriteAllText(file, "<?xml version=\"1.0\"?><ServerList xmlns=\"http://tempuri.org/CommSvcAssociationSchema.xsd\">"
        + serverInstances + "</ServerList>");
      // The configuration file path lives in a private static field, so it is set by reflection.
      SetStatic("PoINT.RegSvc.Configuration", "_configFilePath", file);
      // Clearing the cached server list makes RegSvc read the newly written file instead of a list
      // left from an earlier test.
      SetStatic("PoINT.RegSvc.CommSvcServerList", "_commSvcServerList", null);
      MarshalByRefObject query = (MarshalByRefObject)Activator.CreateInstance(RegSvc.GetType("PoINT.RegSvc.ClientListQuery", true), true);
      // This is the URI under which the client queries the registration service.
      RemotingServices.Marshal(query, "ClientQueryInterface.rem");
      return query;
    }

    private static void SetStatic(string type, string field, object value)
    {
      // A null target is used because the field is static.
      RegSvc.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
  }
}
