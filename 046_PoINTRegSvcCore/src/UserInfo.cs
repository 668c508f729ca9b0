using System;
using System.Security.Principal;
using ClusterUserInfo = PoINT.ClusterSvc.UserInfo;
using UserRights = PoINT.ClusterSvc.UserRights;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Represents the rights of a user on the cluster service.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// The cluster service's data object, sent back unchanged by GetUserInfo.
        /// </summary>
        ClusterUserInfo _userInfo;

        /// <summary>
        /// Initialise a new instance of the class <see cref="UserInfo"/>
        /// with the supplied user information of the cluster service.
        /// </summary>
        /// <param name="userInfo">The cluster service's user information.</param>
        internal UserInfo(ClusterUserInfo userInfo)
        {
            if (userInfo == null)
            {
                throw new ArgumentNullException("userInfo");
            }
            this._userInfo = userInfo;
        }

        /// <summary>
        /// Gets the security identifier of the user's account.
        /// </summary>
        public SecurityIdentifier SecurityIdentifier
        {
            get { return _userInfo.SecurityIdentifier; }
        }

        /// <summary>
        /// Gets or sets the user's rights on their own jobs.
        /// </summary>
        public UserRights OwnRights
        {
            get { return _userInfo.OwnRights; }
            set { _userInfo.OwnRights = value; }
        }

        /// <summary>
        /// Gets or sets the user's rights on the jobs of other users.
        /// </summary>
        public UserRights AlienRights
        {
            get { return _userInfo.AlienRights; }
            set { _userInfo.AlienRights = value; }
        }

        /// <summary>
        /// Gets the cluster service's user information.
        /// </summary>
        /// <returns>The cluster service's user information.</returns>
        internal ClusterUserInfo GetUserInfo()
        {
            return _userInfo;
        }
    }
}
