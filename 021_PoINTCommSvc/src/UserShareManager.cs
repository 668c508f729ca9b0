/*
 * Hands out one process-wide UserShareManager through GetInstance. It tracks, under a single lock,
 * a map from identity name to a reference-counted share entry. Initialize must run first: it
 * stores the base path and builds the IWindowsShareManager through which every create and remove
 * goes. Until then IsInitialized is false, and the share methods return false or null. CreateShare
 * either raises the count of an existing entry or asks the share manager for a share on a newly
 * named directory; RemoveShare lowers the count and deletes the share only for its last holder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Threading;
using PoINT.Tools;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Keeps at most one Windows share per user; later sessions of that user reuse it and only
    /// the last RemoveShare deletes it.
    /// </summary>
    internal class UserShareManager : IUserShareManager
    {
        #region CLASS members

        /// <summary>
        /// Counts how many CreateShare calls currently hold the share; the creating call counts as
        /// one.
        /// </summary>
        private class ShareObject
        {
            // Private data.
            private string shareName;
            private int referenceCount;

            // Methods.
            public ShareObject(string shareName)
            {
                this.shareName = shareName;
                this.referenceCount = 1;
            }

            // Properties.
            public string ShareName
            {
                get { return this.shareName; }
            }

            public void IncrementReferenceCount()
            {
                Interlocked.Increment(ref this.referenceCount);
            }

            public void DecrementReferenceCount()
            {
                Interlocked.Decrement(ref this.referenceCount);
            }

            /// <summary>
            /// True from the second CreateShare on, and RemoveShare uses it to choose between
            /// lowering the count and deleting the share. Example: two CreateShare calls give 2, so
            /// the first RemoveShare only lowers it to 1.
            /// </summary>
            public bool IsReferenceShared
            {
                get { return this.referenceCount > 1; }
            }
        }

        #endregion

        #region DATA members

        /// <summary>
        /// Guards only the lazy creation in GetInstance; map access uses the per-instance _padLock.
        /// </summary>
        private static object __padLock = new object();
        /// <summary>
        /// The instance GetInstance returns; SetShareManagerInterface can replace it, after which
        /// GetInstance returns the replacement.
        /// </summary>
        internal static IUserShareManager __shareManager = null;
        /// <summary>
        /// Created in Initialize; whether it is non-null is what IsInitialized reports.
        /// </summary>
        private IWindowsShareManager _shareManger = null;
        /// <summary>
        /// Optional factory read by GetShareManager, so it only takes effect if it is set before
        /// Initialize.
        /// </summary>
        private IWindowsShareManagerFactory _shareManagerFactory = null;
        private string _basePath = null;
        /// <summary>
        /// Keyed by the identity's name: a remoting call under Mono carries no Windows identity and
        /// WindowsIdentity.User is not implemented there.
        /// </summary>
        private Dictionary<string, ShareObject> _sidToShareNameMap = new Dictionary<string, ShareObject>();
        /// <summary>
        /// Serializes CreateShare, RemoveShare and GetShareInfo, so that map lookups and count
        /// changes for the same user cannot interleave.
        /// </summary>
        private object _padLock = new object();

        #endregion

        private UserShareManager()
        {
        }

        /// <summary>
        /// Forwards share-manager errors into the service log as Error at level Full, keeping the
        /// category the factory supplies.
        /// </summary>
        private void WindowsShareManagerFactory_ErrorReported(string category, string message)
        {
            Reporting.PrintMessage(category, LogicLogType.Error, LogicLogLevel.Full, message);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Concurrency", "CA8001:AvoidCodeWithHighCyclomaticComplexity", Justification = "Well-known singleton.")]
        public static IUserShareManager GetInstance()
        {
            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test keeps two threads that both saw null from each creating an instance.
            if (__shareManager == null)
            {
                lock (__padLock)
                {
                    if (__shareManager == null)
                        __shareManager = new UserShareManager();
                }
            }

            return __shareManager;
        }

        internal static void SetShareManagerInterface(IUserShareManager shareManager)
        {
            __shareManager = shareManager;
        }

        internal static void SetShareManagerFactory(IWindowsShareManagerFactory factory)
        {
            // Casts whatever GetInstance returns, so if SetShareManagerInterface has installed
            // another type this throws InvalidCastException.
            UserShareManager shareMgr = (UserShareManager)UserShareManager.GetInstance();
            shareMgr._shareManagerFactory = factory;
        }

        void IUserShareManager.Initialize(string basePath)
        {
            // An empty path is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(basePath))
            {
                throw new ArgumentNullException("basePath");
            }

            this._basePath = basePath;

            WindowsShareManagerFactory.RegistryKey = @"SOFTWARE\PoINT\PoINT Publisher\CommSvr";

            // Creates the base directory, including any missing parents, when it does not exist
            // yet.
            if (Directory.Exists(basePath) == false)
            {
                Directory.CreateDirectory(basePath);
            }

            // This assignment is what makes IsInitialized true; if the factory returns null, the
            // manager stays uninitialized.
            this._shareManger = this.GetShareManager(basePath);
            WindowsShareManagerFactory.ErrorReported += this.WindowsShareManagerFactory_ErrorReported;

            Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Normal, "Settings share base to: {0}", basePath);
        }

        private IWindowsShareManager GetShareManager(string basePath)
        {
            IWindowsShareManager mgr = null;

            // An injected factory takes precedence over the static WindowsShareManagerFactory.
            if (this._shareManagerFactory != null)
            {
                mgr = this._shareManagerFactory.GetInstance(basePath);
            }
            else
            {
                mgr = WindowsShareManagerFactory.GetNewInstance(basePath);
            }

            return mgr;
        }

        bool IUserShareManager.CreateShare(WindowsIdentity windowsIdentity)
        {
            bool success = false;

            // An uninitialized manager or a null identity gives false without taking the lock.
            if (((IUserShareManager)this).IsInitialized && (windowsIdentity != null))
            {
                lock (this._padLock)
                {
                    if (this._sidToShareNameMap.ContainsKey(windowsIdentity.Name) == true)
                    {
                        ShareObject shareObject;

                        if (this._sidToShareNameMap.TryGetValue(windowsIdentity.Name, out shareObject) == true)
                        {
                            // Reuse succeeds without calling the share manager, and the raised
                            // count makes the matching RemoveShare only lower it again.
                            success = true;
                            shareObject.IncrementReferenceCount();

                            Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Normal, "Using share '{0}' for user '{1}'.", shareObject.ShareName, windowsIdentity.Name);
                        }
                    }
                    else
                    {
                        // Grants the account Change access on the new share.
                        ShareAccessRule shareAccessRule = new ShareAccessRule(new NTAccount(windowsIdentity.Name), ShareAccessType.Change);

                        string directoryName = GenerateDirectoryName(this._basePath, GetNormalizedName(windowsIdentity.Name));
                        // The share name equals the directory leaf name, and GetShareInfo relies
                        // on this when it rebuilds the local path from the share name.
                        string shareName = directoryName;

                        success = this._shareManger.CreateShare(directoryName, shareName, new ShareAccessRule[] { shareAccessRule });

                        if (success == true)
                        {
                            // The entry is added only after the share exists, starting at count
                            // one; on failure the map is left unchanged, so a later call tries
                            // creation again.
                            this._sidToShareNameMap.Add(windowsIdentity.Name, new ShareObject(shareName));
                            Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Normal, "Creating share '{0}' for user '{1}' succeeded.", shareName, windowsIdentity.Name);
                        }
                        else
                        {
                            Reporting.PrintMessage("UserShareManager", LogicLogType.Error, LogicLogLevel.Normal, "Creating share '{0}' for user '{1}' failed!", shareName, windowsIdentity.Name);
                        }
                    }
                }
            }

            return success;
        }

        bool IUserShareManager.RemoveShare(WindowsIdentity windowsIdentity)
        {
            bool success = false;

            // Returns false when uninitialized, when the identity is null, when no share exists or
            // when the share is still shared; it returns true only when the underlying share was
            // deleted.
            if (((IUserShareManager)this).IsInitialized && (windowsIdentity != null))
            {
                lock (_padLock)
                {
                    ShareObject shareObject;

                    if (this._sidToShareNameMap.TryGetValue(windowsIdentity.Name, out shareObject) == true)
                    {
                        // Another session still holds the share, so only the count drops and
                        // success stays false.
                        if (shareObject.IsReferenceShared == true)
                        {
                            Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Normal, "Share '{0}' is in use.", shareObject.ShareName);
                            shareObject.DecrementReferenceCount();
                        }
                        else
                        {
                            // This is the last holder, so the share itself is deleted through the
                            // share manager.
                            success = this._shareManger.RemoveShare(shareObject.ShareName, true);

                            if (success == true)
                            {
                                // The entry leaves the map only after deletion succeeded; on
                                // failure it stays with count one, so a later RemoveShare tries
                                // again.
                                this._sidToShareNameMap.Remove(windowsIdentity.Name);

                                shareObject.DecrementReferenceCount();

                                Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Normal, "Removing share '{0}' succeeded.", shareObject.ShareName);
                            }
                            else
                            {
                                Reporting.PrintMessage("UserShareManager", LogicLogType.Error, LogicLogLevel.Normal, "Removing share '{0}' failed!", shareObject.ShareName);
                            }
                        }
                    }
                    else
                    {
                        Reporting.PrintMessage("UserShareManager", LogicLogType.Info, LogicLogLevel.Debug, "No share for user '{0}' present.", windowsIdentity.Name);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reads the map under the lock; returns null when uninitialized, identity null, or no share
        /// exists. Example: share DORRODOR_anna on host SRV gives local basePath\DORRODOR_anna and
        /// \\SRV\DORRODOR_anna.
        /// </summary>
        SharePathInfo IUserShareManager.GetShareInfo(WindowsIdentity windowsIdentity)
        {
            SharePathInfo pathInfo = null;
            ShareObject shareObject;

            lock (this._padLock)
            {
                if ((((IUserShareManager)this).IsInitialized == true) && (windowsIdentity != null) && (this._sidToShareNameMap.TryGetValue(windowsIdentity.Name, out shareObject) == true))
                {
                    pathInfo = new SharePathInfo(Path.Combine(this._basePath, shareObject.ShareName), string.Format(@"\\{0}\{1}", Environment.MachineName, shareObject.ShareName));
                }
            }

            return pathInfo;
        }

        bool IUserShareManager.IsInitialized
        {
            // Depends only on whether Initialize produced a share manager; having _basePath set is
            // not enough.
            get { return (this._shareManger != null); }
        }

        private static string GetNormalizedName(string userName)
        {
            string normalizedName = userName;

            if (string.IsNullOrEmpty(userName) == false)
            {
                int idx = userName.IndexOf(@"\", StringComparison.Ordinal);

                if (idx > -1)
                {
                    if (idx < userName.Length - 1)
                    {
                        normalizedName = userName.Substring(idx + 1);
                    }
                    else
                    {
                        normalizedName = userName.Replace('\\', '_');
                    }
                }
            }

            return normalizedName;
        }

        /// <summary>
        /// Returns only the leaf name, not a full path. If basePath\DORRODOR_anna exists, retries with
        /// the current tick count appended until no directory of that name exists.
        /// </summary>
        private static string GenerateDirectoryName(string basePath, string userName)
        {
            string name = null;

            string tmpPath = string.Format("DORRODOR_{0}", userName);
            string path = null;

            // The while test checks the path built in the current pass. When that path existed,
            // the loop runs again and rebuilds the path from the tick-suffixed name, and it exits
            // only once the path it checked is absent.
            do
            {
                path = Path.Combine(basePath, tmpPath);

                if (Directory.Exists(path) == true)
                {
                    tmpPath = string.Format("DORRODOR_{0}_{1}", userName, DateTime.Now.Ticks.ToString());
                }
            }
            while (Directory.Exists(path) == true);

            name = tmpPath;
            return name;
        }
    }
}
