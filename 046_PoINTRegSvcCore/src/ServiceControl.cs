using System;
using System.ComponentModel;
using System.Security;
using System.Security.Principal;
using System.ServiceProcess;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Controls the PoINT cluster service through the service control manager of the local
    /// machine.
    /// </summary>
    internal class ServiceControl
    {
        /// <summary>
        /// The name the cluster service is installed under, the same as the registry key
        /// Core looks for.
        /// </summary>
        const string SERVICE_NAME = "PPClusSvr";

        /// <summary>
        /// The right an account needs to run a service.
        /// </summary>
        const string SERVICE_LOGON_RIGHT = "SeServiceLogonRight";

        const int ERROR_ACCESS_DENIED = 5;
        const int ERROR_NONE_MAPPED = 1332;

        /// <summary>
        /// Private constructor. The class provides only static methods.
        /// </summary>
        private ServiceControl()
        {
        }

        /// <summary>
        /// Stops the cluster service if it runs and starts it again. Core then waits until the
        /// started service answers.
        /// </summary>
        /// <exception cref="CoreException">The service could not be stopped or started.</exception>
        internal static void RestartService()
        {
            try
            {
                ServiceController service = new ServiceController(SERVICE_NAME);
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
                }
                service.Start();
            }
            catch (InvalidOperationException ex)
            {
                // The service is not installed, or the service control manager refused to stop
                // or start it.
                Win32Exception win32Exception = ex.InnerException as Win32Exception;
                if (win32Exception != null && win32Exception.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    throw new CoreException(ErrorCode.PermissionDenied, ex);
                }
                throw new CoreException(ErrorCode.ServiceNotRunning, ex);
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                throw new CoreException(ErrorCode.ServiceNotRunning, ex);
            }
        }

        /// <summary>
        /// Indicates whether the cluster service runs or is starting.
        /// </summary>
        /// <returns>True if the service runs or is starting; otherwise, false.</returns>
        internal static bool IsServiceRunning()
        {
            bool ret = false;
            try
            {
                ServiceController service = new ServiceController(SERVICE_NAME);
                ret = (service.Status != ServiceControllerStatus.Stopped);
            }
            catch (InvalidOperationException)
            {
                // The service is not installed.
            }
            return ret;
        }

        /// <summary>
        /// Gets the account the cluster service runs as, e.g. "LocalSystem".
        /// </summary>
        /// <returns>The account name, or null if the service is not installed.</returns>
        internal static string GetServiceAccountName()
        {
            string ret = null;
            try
            {
                ServiceController service = new ServiceController(SERVICE_NAME);
                ret = service.StartName;
            }
            catch (InvalidOperationException)
            {
                // The service is not installed.
            }
            return ret;
        }

        /// <summary>
        /// Sets the account the cluster service runs as and grants it the right to log on as
        /// a service. The account is used from the next start of the service.
        /// </summary>
        /// <param name="userName">The account name.</param>
        /// <param name="password">The password of the account.</param>
        /// <exception cref="CoreException">The account is not known or could not be set.</exception>
        internal static void SetServiceAccount(string userName, string password)
        {
            try
            {
                SecurityIdentifier securityIdentifier = Authentication.GetSIDInformation(userName);
                if (securityIdentifier == null)
                {
                    throw new CoreException(ErrorCode.UserNameNotFound);
                }
                Authentication.GrantUserPrivilege(securityIdentifier, SERVICE_LOGON_RIGHT);
            }
            catch (Win32Exception ex)
            {
                switch (ex.NativeErrorCode)
                {
                    case ERROR_NONE_MAPPED:
                        throw new CoreException(ErrorCode.UserNameNotFound, ex);
                    case ERROR_ACCESS_DENIED:
                        throw new CoreException(ErrorCode.UserNoPermission, ex);
                    default:
                        throw new CoreException(ErrorCode.UserSetPrivilegeFailed, ex);
                }
            }

            try
            {
                ServiceController service = new ServiceController(SERVICE_NAME);
                service.ChangeAccount(userName, password);
            }
            catch (InvalidOperationException ex)
            {
                throw new CoreException(ErrorCode.ServiceNotRunning, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new CoreException(ErrorCode.UserNoAccess, ex);
            }
            catch (SecurityException ex)
            {
                throw new CoreException(ErrorCode.UserNoAccess, ex);
            }
        }
    }
}
