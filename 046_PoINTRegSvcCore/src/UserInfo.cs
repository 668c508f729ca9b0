using System;
using ClusterUserInfo = PoINT.ClusterSvc.UserInfo;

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
        /// Gets the cluster service's user information.
        /// </summary>
        /// <returns>The cluster service's user information.</returns>
        internal ClusterUserInfo GetUserInfo()
        {
            return _userInfo;
        }
    }
}
