/*
 * Creates and removes shares for subdirectories of a base path and records each share it creates
 * in the registry, so that shares left over from an earlier run can be removed. Construction
 * validates the base path, releases every share named in the registry and then sets the base
 * directory's ACL. CreateShare creates the subdirectory, gets a share object from the injected or
 * default factory, creates it, sets its permissions and then records it in the in-memory
 * dictionary and the registry. ReleaseShare removes the share and then clears its records and,
 * optionally, its directory. Dispose and the finalizer both repeat the registry-driven cleanup.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* WindowsShareManager
    //*********************************************************************************
    internal class WindowsShareManager : IWindowsShareManager, IDisposable
    {
        /// <summary>
        /// Base directory; every share directory is combined under it.
        /// </summary>
        private string _baseSharePath;
        private string _baseShareName;

        /// <summary>
        /// When null, GetShareFromFactory uses WindowsShareFactory.GetNewInstance.
        /// </summary>
        private IWindowsShareFactory _windowsShareFactory;
        /// <summary>
        /// Keyed by the full directory path given to CreateShare; holds only shares that this
        /// instance created.
        /// </summary>
        private ShareDictionary _shareDictionary;

        /// <summary>
        /// Passed through to RegistryAccess, where null selects RegistryHandler.
        /// </summary>
        private IRegistryReader _reader;
        private IRegistryWriter _writer;

        //*********************************************************************************
        //* Constructor
        //*********************************************************************************
        public WindowsShareManager(string basePath)
            : this(basePath, null, null, null)
        {
        }

        /// <summary>
        /// Both assertions run first, throwing ArgumentNullException for a null or empty path and
        /// DirectoryNotFoundException for a missing one. The dictionary must exist before
        /// CleanupShares runs, because ReleaseShare consults it; as it is still empty, every
        /// registry name is resolved through the share factory.
        /// </summary>
        internal WindowsShareManager(string basePath, IWindowsShareFactory windowsShareFactory,
            IRegistryReader reader, IRegistryWriter writer)
        {
            AssertParameterIsValid(basePath);
            AssertBasePathExists(basePath);

            _shareDictionary = new ShareDictionary();
            _windowsShareFactory = windowsShareFactory;
            _reader = reader;
            _writer = writer;

            // Cleanup leftovers from the last run
            CleanupShares();

            //create the directory
            _baseSharePath = basePath;
            // GetEveryoneTextualSID yields the string form of the Authenticated Users SID, which
            // is rebuilt here as a SecurityIdentifier for the base directory's ACL.
            string everyoneSID = GetEveryoneTextualSID();
            CreateShareDirectoryAndSetPermissions(_baseSharePath, new SecurityIdentifier(everyoneSID));
        }

        /// <summary>
        /// The finalizer runs share and registry cleanup on the finalizer thread unless Dispose
        /// was called explicitly or construction failed before initialization.
        /// </summary>
        ~WindowsShareManager()
        {
            if (_shareDictionary != null)
            {
                Dispose();
            }
        }

        //*********************************************************************************
        //* IDisposable.Dispose
        //*********************************************************************************
        void IDisposable.Dispose()
        {
            // Dispose is implemented explicitly, so callers must hold the interface to call it.
            // SuppressFinalize stops the finalizer from cleaning up a second time; if
            // CleanupShares throws, that call is skipped and the finalizer will run the cleanup
            // again.
            Dispose();
            GC.SuppressFinalize(this);
        }

        //*********************************************************************************
        //* IWindowsShareManager.CreateShare
        //*********************************************************************************
        bool IWindowsShareManager.CreateShare(string directoryName, string shareName, ShareAccessRule[] accessRules)
        {
            // Returns false without touching the disk when either name is null or empty.
            bool result = false;
            if ((!string.IsNullOrEmpty(directoryName)) && (!string.IsNullOrEmpty(shareName)))
            {
                // directoryName is relative to the base path; a rooted directoryName makes
                // Path.Combine return it unchanged.
                string sharePath = Path.Combine(_baseSharePath, directoryName);

                // A null identity only creates the directory and leaves its ACL as the file system
                // sets it; on Windows that includes the base directory's inheritable rule.
                CreateShareDirectoryAndSetPermissions(sharePath, null);

                // True only when the share was created, given its permissions and recorded; the
                // directory remains even when this fails.
                result = CreateShare(shareName, sharePath, MapAccessRulesToSecurityDescriptor(accessRules));
            }
            return result;
        }

        /// <summary>
        /// A null rules array gives an empty descriptor array. Each rule passes its identity's
        /// Value, which is the SID string for a SecurityIdentifier and the account name for an
        /// NTAccount.
        /// </summary>
        private SecurityDescriptor[] MapAccessRulesToSecurityDescriptor(ShareAccessRule[] accessRules)
        {
            SecurityDescriptor[] securityDescriptor;

            if (null == accessRules)
            {
                securityDescriptor = new SecurityDescriptor[0];
            }
            else
            {
                securityDescriptor = new SecurityDescriptor[accessRules.Length];

                for (int i = 0; i < accessRules.Length; i++)
                {
                    securityDescriptor[i] = new SecurityDescriptor(accessRules[i].IdentityReference.Value,
                        MapAccessType(accessRules[i].AcccessType));
                }
            }

            return securityDescriptor;
        }

        /// <summary>
        /// Translates flag by flag, so any combination carries over. Change (Read|Write|Execute)
        /// maps to the three matching AccessType flags, and zero maps to zero.
        /// </summary>
        private AccessType MapAccessType(ShareAccessType shareAccessType)
        {
            AccessType accessType = (AccessType)0;

            if ((shareAccessType & ShareAccessType.All) == ShareAccessType.All)
            {
                accessType = accessType | AccessType.All;
            }
            if ((shareAccessType & ShareAccessType.Execute) == ShareAccessType.Execute)
            {
                accessType = accessType | AccessType.Execute;
            }
            if ((shareAccessType & ShareAccessType.Read) == ShareAccessType.Read)
            {
                accessType = accessType | AccessType.Read;
            }
            if ((shareAccessType & ShareAccessType.Write) == ShareAccessType.Write)
            {
                accessType = accessType | AccessType.Write;
            }

            return accessType;
        }

        //*********************************************************************************
        //* IWindowsShareManager.RemoveShare
        //*********************************************************************************
        bool IWindowsShareManager.RemoveShare(string shareName, bool removeDirectory)
        {
            // Uses the same ReleaseShare path as the registry-driven cleanup.
            return ReleaseShare(shareName, removeDirectory);
        }

        //*********************************************************************************
        //* CleanupShares
        //*********************************************************************************
        private void CleanupShares()
        {
            // GetShareNamesFromRegistry returns a snapshot array, so ReleaseShare can edit the
            // stored list during the loop. A name whose share is not found or cannot be removed
            // stays in the registry for the next cleanup.
            foreach (string shareName in RegistryAccess.GetShareNamesFromRegistry(_reader))
            {
                ReleaseShare(shareName, true);
            }
        }

        //*********************************************************************************
        //* Cleanup
        //*********************************************************************************
        private void Dispose()
        {
            // Runs from IDisposable.Dispose and from the finalizer. It releases every share named
            // under the current registry key, including names recorded by other instances that use
            // the same key.
            CleanupShares();
        }

        //*********************************************************************************
        //* ReleaseShare
        //*********************************************************************************
        private bool ReleaseShare(string shareName, bool removeDirectory)
        {
            // Returns true only when a share object was found and its Remove call did not throw.
            // The name is first looked up, case-insensitively, among this instance's shares;
            // otherwise the factory supplies a share object, and its DirectoryName gives the
            // directory.
            bool result = false;

            string directoryName = _shareDictionary.GetDirectoryNameFromShareName(shareName);
            bool shareFoundInDictionary = !string.IsNullOrEmpty(directoryName);

            IWindowsShare windowsShare = null;
            if (shareFoundInDictionary)
            {
                windowsShare = _shareDictionary.GetShareFromDirectoryName(directoryName);
            }
            else
            {
                // Only WindowsShareException is caught here; it is reported and the share is then
                // treated as not found.
                try
                {
                    windowsShare = GetShareFromFactory(shareName);
                    directoryName = (null != windowsShare) ? windowsShare.DirectoryName : null;
                }
                catch (WindowsShareException e)
                {
                    Reporting.PostError("WindowsShareManager.ReleaseShare",
                        "Getting share or directory name failed. {0}", e.Error);

                    windowsShare = null;
                }
            }

            // A null share leaves result false, and nothing below runs.
            if (null != windowsShare)
            {
                try
                {
                    windowsShare.Remove();
                    result = true;
                }
                catch (WindowsShareException e)
                {
                    Reporting.PostError("WindowsShareManager.ReleaseShare",
                        "RemoveShare failed. {0}", e.Error);

                    result = false;
                }
            }

            // The registry entry, the dictionary entry and the directory are cleared only after
            // Remove succeeded, so a failed removal keeps the name for a later cleanup.
            if (result)
            {
                RegistryAccess.RemoveShareFromRegistry(shareName, _reader, _writer);
            }

            if (result)
            {
                if (shareFoundInDictionary)
                {
                    _shareDictionary.Remove(directoryName);
                }
            }

            if (result)
            {
                if (removeDirectory)
                {
                    //Delete the directory
                    try
                    {
                        // The delete is not recursive: a directory that still has contents throws
                        // IOException, which is reported, and the result stays true.
                        Directory.Delete(directoryName);
                    }
                    catch (IOException e)
                    {
                        Reporting.PostError("WindowsShareManager.ReleaseShare", "Delete directory '{0}' failed. {1}",
                            directoryName, e.Message);
                    }
                }
            }
            return result;
        }

        //*********************************************************************************
        //* CreateGlobalShare
        //*********************************************************************************
        private void CreateGlobalShare()
        {
            // Shares the base directory itself under Settings.BaseShareName, with one read and
            // execute descriptor for the Authenticated Users SID.
            _baseShareName = Settings.BaseShareName;
            CreateShare(_baseShareName, _baseSharePath, new SecurityDescriptor[] { GetEveryoneSD() });
        }


        //*********************************************************************************
        //* CreateShare
        //*********************************************************************************
        private bool CreateShare(string shareName, string path, SecurityDescriptor[] sd)
        {
            bool result = false;

            // A null share object from the factory makes the method return false without reporting
            // an error.
            IWindowsShare windowsShare = GetShareFromFactory(shareName);
            result = (null != windowsShare);

            if (result)
            {
                try
                {
                    // The share is created with an empty descriptor array; the requested
                    // descriptors are applied in the separate SetPermissions step below.
                    windowsShare.Create(path, new SecurityDescriptor[] { });
                }
                catch (WindowsShareException e)
                {
                    Reporting.PostError("WindowsShareManager.CreateShare", "Create failed. (ErrorCode: {0}) (Parameters: {1})",
                        e.Error, path);

                    result = false;
                }

            }

            if (result)
            {
                try
                {
                    windowsShare.SetPermissions(sd);
                }
                catch (WindowsShareException e)
                {
                    // The failure report lists each descriptor's SID and type.
                    StringBuilder sdInformation = new StringBuilder();
                    if (sd == null)
                    {
                        sdInformation.Append("sd invalid!");
                    }
                    else
                    {
                        foreach (SecurityDescriptor sdItem in sd)
                        {
                            if (sdInformation.Length > 0)
                            {
                                sdInformation.Append(", ");
                            }
                            sdInformation.AppendFormat(string.Format("{0} ({1})", sdItem.SID, sdItem.Type));
                        }
                    }

                    Reporting.PostError("WindowsShareManager.CreateShare", 
                        "SetPermissions failed. (ErrorCode: {0}) (Parameters: {1})",
                        e.Error, sdInformation.ToString());

                    result = false;
                }
            }

            if (result)
            {
                // The dictionary is keyed by full path, so a second share on a path already held
                // by this instance throws ArgumentException here, before the registry entry is
                // written.
                _shareDictionary.Add(path, windowsShare);

                // Recording the name lets a later constructor or Dispose remove the share even if
                // this instance is never disposed.
                RegistryAccess.WriteShareNameToRegistry(shareName, _reader, _writer);
            }

            return result;
        }

        //*********************************************************************************
        //* GetEveryoneSD
        //*********************************************************************************
        private static SecurityDescriptor GetEveryoneSD()
        {
            return new SecurityDescriptor(GetEveryoneTextualSID(), AccessType.Read |
                AccessType.Execute);
        }

        /// <summary>
        /// Returns the string form of the well-known Authenticated Users SID; this SID type needs
        /// no domain SID, so null is passed.
        /// </summary>
        private static string GetEveryoneTextualSID()
        {
            SecurityIdentifier everyoneSid = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            return everyoneSid.Value;
        }

        private static IdentityReference GetEveryoneSecurityIdentifier()
        {
            return new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
        }

        //*********************************************************************************
        //* ReleaseGlobalShare
        //*********************************************************************************
        private void ReleaseGlobalShare()
        {
            //make sure we have a valid dictionary
            if (_shareDictionary != null)
            {
                // Looks up the base share by the base path key that CreateGlobalShare used.
                IWindowsShare windowsShare = _shareDictionary.GetShareFromDirectoryName(_baseSharePath);
                if (null != windowsShare)
                {
                    //remove any previous global share
                    windowsShare.Remove();

                    //remove entry from our table
                    _shareDictionary.Remove(_baseSharePath);

                    // Removes the name that CreateGlobalShare recorded from the registry list.
                    RegistryAccess.RemoveShareFromRegistry(_baseShareName, _reader, _writer);
                }
            }
        }

        /// <summary>
        /// An empty path is rejected in the same way as null, both as ArgumentNullException without
        /// a parameter name.
        /// </summary>
        private static void AssertParameterIsValid(string basePath)
        {
            if (string.IsNullOrEmpty(basePath))
            {
                throw new ArgumentNullException();
            }
        }

        private static void AssertBasePathExists(string basePath)
        {
            if(!Directory.Exists(basePath))
            {
                throw new DirectoryNotFoundException(string.Format("Directory missing: '{0}'", basePath));
            }
        }

        /// <summary>
        /// Creates the directory if it is missing, including missing parents. With an identity on a
        /// non-Unix platform, the ACL is rebuilt: inherited rules are removed (explicit ones stay),
        /// then the identity is given full control of the directory itself and, through an
        /// inherit-only rule, of all subfolders and files.
        /// </summary>
        private static void CreateShareDirectoryAndSetPermissions(string path, IdentityReference identity)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Mono has no folder ACLs (GetAccessControl throws PlatformNotSupportedException): there
            // the folder keeps its file system rights.
            if (identity != null && Environment.OSVersion.Platform != PlatformID.Unix)
            {
                DirectorySecurity directorySecurity = Directory.GetAccessControl(path);
                directorySecurity.SetAccessRuleProtection(true, false);

                directorySecurity.AddAccessRule(new FileSystemAccessRule(identity,
                    FileSystemRights.FullControl, AccessControlType.Allow));

                directorySecurity.AddAccessRule(new FileSystemAccessRule(identity,
                    FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.InheritOnly, AccessControlType.Allow));

                Directory.SetAccessControl(path, directorySecurity);
            }
        }

        /// <summary>
        /// The injected factory is used if present, otherwise WindowsShareFactory.GetNewInstance;
        /// callers treat a null result as failure.
        /// </summary>
        private IWindowsShare GetShareFromFactory(string shareName)
        {
            IWindowsShare windowsShare = null;

            if (null == _windowsShareFactory)
            {
                windowsShare = WindowsShareFactory.GetNewInstance(shareName);
            }
            else
            {
                windowsShare = _windowsShareFactory.GetInstance(shareName);
            }

            return windowsShare;
        }

    }
}
