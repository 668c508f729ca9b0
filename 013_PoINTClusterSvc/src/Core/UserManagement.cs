/*
 * Keeps user permission settings in one lazily created instance: a default entry plus a dictionary
 * of per-SID entries. Construction first builds a default granting all six rights, both own and
 * alien, under a fixed SID. It then loads permissions from the cluster configuration: an entry
 * with the default's SID replaces the default, and the other entries fill the dictionary. Rights
 * move between the configuration's integers and UserRights flags through two mapping methods that
 * use fixed bit positions. AddUser and the UserInfos setter change the in-memory state and then
 * write the whole set back through SafePermissionsToConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Singleton pattern to manage permission configuration.
    /// A default permission can be set for every user. Individual configuration per user and / or group is possible too.
    /// </summary>
    internal class UserManagement
    {
        /// <summary>
        /// Created once by GetInstance and reused by every later call.
        /// </summary>
        static UserManagement _userManagement = null;
        private static object _padLock = new object();
        /// <summary>
        /// Holds only non-default users; loading, AddUser and the UserInfos setter all route the
        /// default SID to _defaultInfo instead.
        /// </summary>
        Dictionary<SecurityIdentifier, PoINT.ClusterSvc.UserInfo> _userRightsDictionary;
        /// <summary>
        /// Returned for unknown SIDs and placed first both in UserInfos and in the saved
        /// permissions; its SID decides which configuration entry counts as the default.
        /// </summary>
        private UserInfo _defaultInfo;

        #region Construction
        /// <summary>
        /// Prevents a default instance of the UserManagement class from being created.
        /// </summary>
        private UserManagement()
        {
            _userRightsDictionary = new Dictionary<SecurityIdentifier, PoINT.ClusterSvc.UserInfo>();
            // Both rights sets include all six flags, so until configuration says otherwise, any
            // SID without its own entry gets full rights.
            _defaultInfo = new UserInfo(new PoINT.ClusterSvc.UserInfo(new SecurityIdentifier("S-1-5-32-546"),
                UserRights.Connect | UserRights.Add | UserRights.Delete | UserRights.Modify | UserRights.Start | UserRights.Stop,
                UserRights.Connect | UserRights.Add | UserRights.Delete | UserRights.Modify | UserRights.Start | UserRights.Stop));
            // Must run after _defaultInfo is assigned, because IsDefaultUser returns false while
            // _defaultInfo is null and the default's entry would then land in the dictionary.
            GetPermissionsFromConfiguration();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static UserManagement GetInstance()
        {
            // Every call takes the lock before checking, so concurrent first calls still produce a
            // single instance.
            lock (_padLock)
            {
                if (_userManagement == null)
                {
                    lock (_padLock)
                    {
                        _userManagement = new UserManagement();
                    }
                }
                return _userManagement;
            }
        }

        private void GetPermissionsFromConfiguration()
        {
            // An entry whose SID string is malformed makes the SecurityIdentifier constructor
            // throw, and that exception leaves the UserManagement constructor.
            global::Permission[] permissions = ClusterConfigurationManager.GetConfiguration().Permissions;
            if (permissions != null)
            {
                foreach (global::Permission p in permissions)
                {
                    // Entries with a null or empty SID are skipped, and they are not written back
                    // by SafePermissionsToConfiguration.
                    if (!String.IsNullOrEmpty(p.UserSID))
                    {
                        PoINT.ClusterSvc.UserInfo userInfo = new PoINT.ClusterSvc.UserInfo(new SecurityIdentifier(p.UserSID), MapIntToUserRights(p.OwnRights), MapIntToUserRights(p.AlienRights));
                        if (this.IsDefaultUser(userInfo.SecurityIdentifier))
                        {
                            _defaultInfo = new UserInfo(userInfo);
                        }
                        else
                        {
                            // Assignment by indexer means that when two entries share a SID, the
                            // later one wins.
                            _userRightsDictionary[userInfo.SecurityIdentifier] = userInfo;
                        }
                    }
                }
            }
        }

        private bool IsDefaultUser(SecurityIdentifier securityIdentifier)
        {
            bool returnValue = false;
            if (_defaultInfo != null && securityIdentifier != null)
            {
                returnValue = _defaultInfo.SecurityIdentifier.Equals(securityIdentifier);
            }
            return returnValue;
        }

        /// <summary>
        /// Example: 0x13 = 0x01 + 0x02 + 0x10 maps to Connect | Add | Start; bits above 0x20 are
        /// dropped.
        /// </summary>
        private UserRights MapIntToUserRights(int rights)
        {
            UserRights returnValue = 0;
            if ((rights & 0x00000001) != 0)
            {
                returnValue |= UserRights.Connect;
            }
            if ((rights & 0x00000002) != 0)
            {
                returnValue |= UserRights.Add;
            }
            if ((rights & 0x00000004) != 0)
            {
                returnValue |= UserRights.Delete;
            }
            if ((rights & 0x00000008) != 0)
            {
                returnValue |= UserRights.Modify;
            }
            if ((rights & 0x00000010) != 0)
            {
                returnValue |= UserRights.Start;
            }
            if ((rights & 0x00000020) != 0)
            {
                returnValue |= UserRights.Stop;
            }
            return returnValue;
        }

        /// <summary>
        /// Inverse of MapIntToUserRights, so a stored value that uses only the low six bits
        /// round-trips unchanged.
        /// </summary>
        private int MapUserRightsToInt(UserRights userRights)
        {
            int returnValue = 0;
            if (((int)userRights & (int)UserRights.Connect) != 0)
            {
                returnValue |= 0x00000001;
            }
            if (((int)userRights & (int)UserRights.Add) != 0)
            {
                returnValue |= 0x00000002;
            }
            if (((int)userRights & (int)UserRights.Delete) != 0)
            {
                returnValue |= 0x00000004;
            }
            if (((int)userRights & (int)UserRights.Modify) != 0)
            {
                returnValue |= 0x00000008;
            }
            if (((int)userRights & (int)UserRights.Start) != 0)
            {
                returnValue |= 0x00000010;
            }
            if (((int)userRights & (int)UserRights.Stop) != 0)
            {
                returnValue |= 0x00000020;
            }
            return returnValue;
        }
        #endregion Construction

        /// <summary>
        /// Null throws, the default SID is ignored, and a SID already present is left as is; only a
        /// newly added user triggers a save.
        /// </summary>
        public void AddUser(SecurityIdentifier securityIdentifier)
        {
            if (securityIdentifier == null)
                throw new ArgumentNullException("securityIdentifier");

            if (IsDefaultUser(securityIdentifier))
                return;

            if (!_userRightsDictionary.ContainsKey(securityIdentifier))
            {
                PoINT.ClusterSvc.UserInfo newUser = new PoINT.ClusterSvc.UserInfo(securityIdentifier);
                // A new user gets a copy of the default's current own and alien rights.
                newUser.OwnRights = _defaultInfo.InfoObject.OwnRights;
                newUser.AlienRights = _defaultInfo.InfoObject.AlienRights;
                _userRightsDictionary[securityIdentifier] = newUser;
                SafePermissionsToConfiguration();
            }
        }

        /// <summary>
        /// Returns null for a null SID; for unknown SIDs it returns _defaultInfo itself, so setters
        /// used on that result change the default's rights in memory.
        /// </summary>
        public UserInfo GetUserInfo(SecurityIdentifier securityIdentifier)
        {
            UserInfo returnValue = null;
            if (securityIdentifier != null)
            {
                if (_userRightsDictionary.ContainsKey(securityIdentifier))
                    returnValue = new UserInfo(_userRightsDictionary[securityIdentifier]);
                else
                    returnValue = _defaultInfo;
            }
            return returnValue;
        }

        /// <summary>
        /// Note: do not alter contents. Instead get collection, alter and set.
        /// </summary>
        public UserInfo[] UserInfos
        {
            // The default comes first, followed by a fresh wrapper for each dictionary entry in
            // the dictionary's enumeration order.
            get
            {
                List<UserInfo> list = new List<UserInfo>();
                list.Add(_defaultInfo);

                foreach (KeyValuePair<SecurityIdentifier, PoINT.ClusterSvc.UserInfo> info in _userRightsDictionary)
                {
                    list.Add(new UserInfo(info.Value));
                }
                return list.ToArray();
            }
            // The dictionary is cleared first, so any SID missing from value is removed. If value
            // holds no default entry, the previous default is kept. Duplicate SIDs keep the first
            // occurrence, unlike loading, where the last one wins.
            set
            {
                _userRightsDictionary.Clear();

                foreach (UserInfo info in value)
                {
                    if (this.IsDefaultUser(info.SecurityIdentifier))
                        _defaultInfo = info;
                    else if (!_userRightsDictionary.ContainsKey(info.SecurityIdentifier))
                        _userRightsDictionary[info.SecurityIdentifier] = info.InfoObject;
                }
                SafePermissionsToConfiguration();
            }
        }

        /// <summary>
        /// Rebuilds the full permission list with the default first, puts it into the
        /// configuration, and saves.
        /// </summary>
        private void SafePermissionsToConfiguration()
        {
            List<global::Permission> permissionList = new List<global::Permission>();

            global::Permission p = new global::Permission();
            p.UserSID = _defaultInfo.SecurityIdentifier.Value;
            p.OwnRights = this.MapUserRightsToInt(_defaultInfo.InfoObject.OwnRights);
            p.AlienRights = this.MapUserRightsToInt(_defaultInfo.InfoObject.AlienRights);
            permissionList.Add(p);

            foreach (KeyValuePair<SecurityIdentifier, PoINT.ClusterSvc.UserInfo> info in _userRightsDictionary)
            {
                global::Permission p2 = new global::Permission();
                p2.UserSID = info.Value.SecurityIdentifier.Value;
                p2.OwnRights = this.MapUserRightsToInt(info.Value.OwnRights);
                p2.AlienRights = this.MapUserRightsToInt(info.Value.AlienRights);
                permissionList.Add(p2);
            }
            // The whole array is replaced, so the saved configuration holds exactly the default
            // plus the current dictionary entries.
            ClusterConfigurationManager.GetConfiguration().Permissions = permissionList.ToArray();
            ClusterConfigurationManager.SafeConfiguration();
        }


    }
}
