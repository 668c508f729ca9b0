/*
 * Creates real Windows shares below a per-test directory through the share manager and checks
 * their lifetime. The tests cover removal together with the directory, cleanup of shares an
 * earlier manager left, a disposed manager's finalizer leaving later shares alone, and error
 * reporting for a bad name. The factory's static registry key points the managers at a test key
 * under HKEY_LOCAL_MACHINE, which Dispose deletes along with the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using Microsoft.Win32;
using PoINT.Tools;
using Xunit;

namespace PoINT.Tools.WindowsShare.Tests
{
  public class WindowsShareManagerTests : IDisposable
  {
    private const string RegistryKey = @"SOFTWARE\PoINT\WindowsShareManagerTests";
    private readonly string _basePath = Path.Combine(Path.GetTempPath(), "WindowsShareTests-" + Guid.NewGuid().ToString("N"));
    // The share table outlives the process: a name of its own keeps a share left by a broken run out of the way.
    private readonly string _share = "DORRODOR_" + Guid.NewGuid().ToString("N").Substring(0, 12);

    public WindowsShareManagerTests()
    {
      WindowsShareManagerFactory.RegistryKey = RegistryKey;
      Directory.CreateDirectory(_basePath);
    }

    public void Dispose()
    {
      // The managers clean up again in their finalizers: let them run before the next test.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      Registry.LocalMachine.DeleteSubKeyTree(RegistryKey, false);
      Directory.Delete(_basePath, true);
    }

    private static ShareAccessRule[] UserMayChange()
    {
      // Builtin Users get Change access on every share the tests create.
      return new ShareAccessRule[] { new ShareAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), ShareAccessType.Change) };
    }

    [Fact]
    public void CreatedShareIsRemovedWithItsDirectory()
    {
      IWindowsShareManager manager = WindowsShareManagerFactory.GetNewInstance(_basePath);

      Assert.True(manager.CreateShare(_share, _share, UserMayChange()));
      // The lookup by the upper-case name finds the share, because Windows share names ignore
      // case.
      Assert.Equal(Path.Combine(_basePath, _share), WindowsShareFactory.GetNewInstance(_share.ToUpperInvariant()).DirectoryName);

      Assert.True(manager.RemoveShare(_share, true));
      Assert.False(WindowsShareFactory.GetNewInstance(_share).Exists);
      Assert.False(Directory.Exists(Path.Combine(_basePath, _share)));
    }

    [Fact]
    public void ShareLeftByAnEarlierManagerIsCleanedUpByTheNext()
    {
      IWindowsShareManager earlier = WindowsShareManagerFactory.GetNewInstance(_basePath);
      Assert.True(earlier.CreateShare(_share, _share, UserMayChange()));

      // Creating a second manager on the same base path is what removes the earlier manager's
      // share.
      WindowsShareManagerFactory.GetNewInstance(_basePath);

      Assert.False(WindowsShareFactory.GetNewInstance(_share).Exists);
      Assert.False(Directory.Exists(Path.Combine(_basePath, _share)));
      // Keeps earlier reachable, so the cleanup cannot have come from its finalizer.
      GC.KeepAlive(earlier);
    }

    [Fact]
    public void DisposedManagerLeavesTheSharesOfTheNextAlone()
    {
      CreateAndDisposeManager();
      IWindowsShareManager manager = WindowsShareManagerFactory.GetNewInstance(_basePath);
      Assert.True(manager.CreateShare(_share, _share, UserMayChange()));

      // The manager from CreateAndDisposeManager is unreachable now, so its finalizer runs here
      // and must not remove this share.
      GC.Collect();
      GC.WaitForPendingFinalizers();

      Assert.True(WindowsShareFactory.GetNewInstance(_share).Exists);
      manager.Dispose();
    }

    /// <summary>
    /// No inlining keeps that manager in a frame that has already returned, so nothing in the
    /// calling test holds it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateAndDisposeManager()
    {
      WindowsShareManagerFactory.GetNewInstance(_basePath).Dispose();
    }

    [Fact]
    public void InvalidShareNameReportsItsError()
    {
      List<string> errors = new List<string>();
      MessageHandler handler = delegate(string category, string message) { errors.Add(message); };
      IWindowsShareManager manager = WindowsShareManagerFactory.GetNewInstance(_basePath);

      // The handler is subscribed after the manager exists and removed in finally, so the static
      // event does not reach later tests.
      WindowsShareManagerFactory.ErrorReported += handler;
      try
      {
        Assert.False(manager.CreateShare(_share, _share + "|bad", UserMayChange()));
      }
      finally
      {
        WindowsShareManagerFactory.ErrorReported -= handler;
      }
      Assert.Contains(errors, message => message.StartsWith("Create failed. (ErrorCode: InvalidName)"));
    }
  }
}
