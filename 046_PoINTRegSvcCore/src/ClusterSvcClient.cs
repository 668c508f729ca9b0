using System;
using System.Collections.Generic;
using System.ServiceProcess;
using ClusterUserInfo = PoINT.ClusterSvc.UserInfo;
using IClusterSvcAdmin = PoINT.ClusterSvc.IClusterSvcAdmin;
using PoINT.Net;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Client for connecting to the PoINT Cluster service via remoting. 
    /// </summary>
    internal class ClusterSvcClient
    {
        /// <summary>
        /// Must match the name under which the cluster service publishes its admin object on port
        /// 8089.
        /// </summary>
        const string REMOTE_ADMIN_GUI_OBJECT_NAME = "ClusterSvcAdmin.rem";

        /// <summary>
        /// The port the cluster service listens on.
        /// </summary>
        private static int _portNumber = 8089;

        /// <summary>
        /// Private constructor. The class provides only static methods.
        /// </summary>
        private ClusterSvcClient()
        {
        }

        /// <summary>
        /// Gets the user information list from the cluster service.
        /// </summary>
        /// <returns>An array of <see cref="UserInfo"/> objects.</returns>
        public static UserInfo[] GetUserInfoList()
        {
            List<UserInfo> userInfos = new List<UserInfo>();

            try
            {
                IClusterSvcAdmin service = GetInterface();

                // A new proxy is fetched on each call, and every remote item is wrapped in the
                // public UserInfo type.
                foreach (ClusterUserInfo userInfo in service.GetUserInfoList())
                {
                    userInfos.Add(new UserInfo(userInfo));
                }
            }
            catch (Exception ex)
            {
                // Any failure is passed to Reporting for translation; if that returns without
                // throwing, the caller receives an empty array.
                Reporting.EvaluateAndRethrowException(ex);
            }

            return userInfos.ToArray();
        }

        /// <summary>
        /// Sends the user information list to the cluster service in order to save it on the
        /// cluster service configuration file.
        /// </summary>
        /// <param name="userInfoList">User information list</param>
        public static void SetUserInfoList(UserInfo[] userInfoList)
        {
            if (userInfoList == null)
            {
                throw new ArgumentNullException("userInfoList");
            }

            try
            {
                List<ClusterUserInfo> userInfos = new List<ClusterUserInfo>();

                foreach (UserInfo userInfo in userInfoList)
                {
                    userInfos.Add(userInfo.GetUserInfo());
                }

                IClusterSvcAdmin service = GetInterface();
                service.SetUserInfoList(userInfos.ToArray());
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }
        }

        /// <summary>
        /// Gets a <see cref="ClusterParameters"/> object from the cluster service.
        /// </summary>
        /// <returns>Cluster parameters.</returns>
        public static ClusterParameters GetParameters()
        {
            // Stays null when the service returns no parameters, so callers must handle a null
            // result.
            ClusterParameters ret = null;
            try
            {
                IClusterSvcAdmin service = GetInterface();
                ClusterSvc.ClusterParameters parameters = service.GetParameters();
                if (parameters != null)
                {
                    ret = new ClusterParameters(parameters);
                }
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Send the supplied <see cref="ClusterParameters"/> to the cluster service.
        /// </summary>
        /// <param name="parameters">A <see cref="ClusterParameters"/> object</param>
        public static void SetParameters(ClusterParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            try
            {
                IClusterSvcAdmin service = GetInterface();
                {
                    service.SetParameters(parameters.GetData());
                }
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }
        }

        /// <summary>
        /// Gets the name of the cluster account name.
        /// </summary>
        /// <returns>The cluster account name.</returns>
        internal static string GetAcountName()
        {
            return ServiceControl.GetServiceAccountName();
        }

        /// <summary>
        /// Sets the cluster account with the supplied name and password.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        internal static void SetAccount(string userName, string password)
        {
            // An empty name is reported as an ArgumentNullException, the same as a null one.
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }
            ServiceControl.SetServiceAccount(userName, password);
        }

        /// <summary>
        /// Gets the IClusterSvcAdmin remote interface object.
        /// </summary>
        /// <returns>A IClusterSvcAdmin object.</returns>
        private static IClusterSvcAdmin GetInterface()
        {
            // The cluster service is always contacted on the local machine.
            return (IClusterSvcAdmin)RemotingTools.GetObject("localhost", 
                _portNumber, 
                REMOTE_ADMIN_GUI_OBJECT_NAME, typeof(IClusterSvcAdmin));
        }
    }
}
