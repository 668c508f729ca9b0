/*
 * Tracks client licenses for the cluster service: a seat count and the list of user and computer
 * pairs currently holding a seat. Licensing is a process-wide singleton whose seat count comes
 * from the saved configuration and whose holder list is changed by ClaimLicense, ReleaseLicense
 * and UpdateLicense, all under _licLock. LicenseHolder identifies a seat by user and computer
 * name, comparing both case-insensitively after reducing the computer name to its short host name.
 * A negative seat count means unlimited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ClusterInterfaces;
using PoINT.Net;

namespace PoINT.ClusterSvc.Core
{
    internal class LicenseHolder
    {
        #region Constructor
        /// <summary>
        /// Both names are required; an empty string is rejected too, with ArgumentNullException.
        /// </summary>
        public LicenseHolder(string computerName, string userName)
        {
            if (string.IsNullOrEmpty(computerName))
            {
                throw new ArgumentNullException("computerName");
            }

            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }

            _computerName = computerName;
            _userName = userName;
        }
        #endregion

        #region Public Properties
        public string UserName
        {
            get { return _userName; }
        }

        public string ComputerName
        {
            get { return _computerName; }
        }
        #endregion

        #region Members
        private string _userName;
        private string _computerName;
        #endregion

        #region Public Methods
        /// <summary>
        /// Computer names are normalized before comparing, so PC1.corp and pc1 are the same holder.
        /// For a computer name that is an IP address, normalization does a reverse DNS lookup, so
        /// this comparison can block on the network.
        /// </summary>
        public bool IsEqual(LicenseHolder other)
        {
            bool isEqual = false;
            if (other != null)
            {
                isEqual = string.Compare(Licensing.GetNormalizedComputerName(_computerName), Licensing.GetNormalizedComputerName(other._computerName), true) == 0 &&
                          string.Compare(_userName, other._userName, true) == 0;
            }

            return isEqual;
        }

        #endregion
        public override string ToString()
        {
            return string.Format("{0} @ {1}", _userName, _computerName);
        }
    }

    internal class Licensing
    {
        #region Members
        private static object _padLock = new object();
        private static object _licLock = new object();
        private static Licensing _licensing;
        /// <summary>
        /// Seat count, where a negative value means unlimited; read from configuration on
        /// construction and changed by SetLicense.
        /// </summary>
        private int _totalNumberOfClientLicenses;
        /// <summary>
        /// Current holders, guarded by _licLock; the IsEqual-based checks before each Add keep one
        /// entry per user and computer.
        /// </summary>
        private List<LicenseHolder> _licenseHolderList;
        #endregion // Members

        #region Constructor
        private Licensing()
        {
            _totalNumberOfClientLicenses = GetNumberOfClientLicensesFromConfiguration();
            _licenseHolderList = new List<LicenseHolder>();
        }

        private int GetNumberOfClientLicensesFromConfiguration()
        {
            // The default of 5 seats applies only when there is no configuration or no Parameters
            // section; a configured value, including 0 or a negative one, is used as is.
            int numberOfLicenses = 5;
            if (ClusterConfigurationManager.GetConfiguration() != null &&
                ClusterConfigurationManager.GetConfiguration().Parameters != null)
            {
                numberOfLicenses = ClusterConfigurationManager.GetConfiguration().Parameters.LastClientLicenses;
            }

            #region Log Licensing
            Reporting.LogMessage(this, LogType.Info, LogLevel.Full, LogMessageID.SettingInitialNumberOfLicenses, MapNumberOfLicensesToMessage(numberOfLicenses));
            #endregion // Log Licensing

            return numberOfLicenses;
        }

        /// <summary>
        /// Creates the instance on first call under _padLock; the constructor reads configuration
        /// then, so the seat count reflects the configuration as it is at that first call.
        /// </summary>
        public static Licensing GetInstance()
        {
            lock (_padLock)
            {
                if (_licensing == null)
                {
                    lock (_padLock)
                    {
                        _licensing = new Licensing();
                    }
                }
                return _licensing;
            }
        }
        #endregion // Constructor

        #region Public Properties
        public bool IsClientLicenseAvailable
        {
            get
            {
                bool isAvailable = false;
                lock (_licLock)
                {
                    // Example: 5 seats and 4 holders gives true, 5 holders gives false; with 0
                    // seats no new holder is ever admitted.
                    isAvailable = IsNumberOfClientLicensesUnlimited() || _licenseHolderList.Count < _totalNumberOfClientLicenses;
                }

                return isAvailable;
            }
        }

        private bool IsNumberOfClientLicensesUnlimited()
        {
            return (_totalNumberOfClientLicenses < 0);
        }
        #endregion // Public Properties

        #region Public Property Handler
        /// <summary>
        /// A requestor already holding a seat, by IsEqual, succeeds again without using another
        /// seat; otherwise a seat is taken only if one is free, and null returns false. The helpers
        /// lock _licLock again, which re-enters the same monitor on this thread.
        /// </summary>
        public bool ClaimLicense(LicenseHolder licenseRequestor)
        {
            bool isClaimSuccessful = false;
            if (licenseRequestor != null)
            {
                lock (_licLock)
                {
                    if (IsRequestorInList(licenseRequestor))
                    {
                        isClaimSuccessful = true;

                        #region Log License Claimed
                        Reporting.LogMessage(this, LogType.Info, LogLevel.Full, LogMessageID.ReclaimingLicense, licenseRequestor, MapNumberOfLicensesToMessage(GetNumberOfAvailableLicenses()));
                        #endregion // Log License Claimed
                    }
                    else if (IsClientLicenseAvailable)
                    {
                        _licenseHolderList.Add(licenseRequestor);
                        isClaimSuccessful = true;

                        #region Log License Claimed
                        Reporting.LogMessage(this, LogType.Info, LogLevel.Full, LogMessageID.ClaimingLicense, licenseRequestor, MapNumberOfLicensesToMessage(GetNumberOfAvailableLicenses()));
                        #endregion // Log License Claimed
                    }
                    else
                    {
                        isClaimSuccessful = false;
                    }
                }
            }

            return isClaimSuccessful;
        }

        /// <summary>
        /// Negative counts read as unlimited, which matches the -1 that
        /// GetNumberOfAvailableLicenses returns in unlimited mode.
        /// </summary>
        private string MapNumberOfLicensesToMessage(int numberOfLicenses)
        {
            string message = string.Empty;
            if (numberOfLicenses < 0)
            {
                message = "unlimited";
            }
            else
            {
                message = numberOfLicenses.ToString();
            }

            return message;
        }

        public bool IsRequestorInList(LicenseHolder licenseRequestor)
        {
            bool isInList = false;
            if (licenseRequestor != null)
            {
                lock (_licLock)
                {
                    foreach (LicenseHolder nextLicenseHolder in _licenseHolderList)
                    {
                        if (nextLicenseHolder.IsEqual(licenseRequestor))
                        {
                            isInList = true;
                            break;
                        }
                    }
                }
            }

            return isInList;
        }

        /// <summary>
        /// List.Remove compares by reference, since LicenseHolder does not override Equals, so only
        /// the instance stored in the list is removed; a new instance with the same names leaves
        /// the list as it is. The release is logged either way.
        /// </summary>
        public void ReleaseLicense(LicenseHolder licenseHolder)
        {
            lock (_licLock)
            {
                _licenseHolderList.Remove(licenseHolder);

                #region Log License Released
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, LogMessageID.ReleasingLicense, licenseHolder, MapNumberOfLicensesToMessage(GetNumberOfAvailableLicenses()));
                #endregion // Log License Released
            }
        }

        /// <summary>
        /// Rebuilds the holder list from scratch: one holder per unfinished job and per connection,
        /// with duplicates merged by IsEqual, so holders of finished work are dropped. If anything
        /// throws, for example a job or connection with an empty user or computer name, the
        /// previous holders are appended to the partly rebuilt list and the exception is not passed
        /// on.
        /// </summary>
        public void UpdateLicense(Job[] jobList, ClusterConnection[] connectionList)
        {
            lock (_licLock)
            {
                LicenseHolder[] oldLicenseHolderList = _licenseHolderList.ToArray();
                _licenseHolderList.Clear();

                try
                {
                    if (jobList != null)
                    {
                        foreach (Job nextJob in jobList)
                        {
                            if (!IsJobFinished(nextJob))
                            {
                                LicenseHolder nextLicenseHolder = new LicenseHolder(nextJob.Computer, nextJob.User);
                                if (!IsRequestorInList(nextLicenseHolder))
                                {
                                    _licenseHolderList.Add(nextLicenseHolder);
                                }
                            }
                        }
                    }

                    if (connectionList != null)
                    {
                        foreach (ClusterConnection nextConnection in connectionList)
                        {
                            LicenseHolder nextLicenseHolder = new LicenseHolder(nextConnection.ID.ClientComputerName, nextConnection.ID.ClientUserName);

                            if (!IsRequestorInList(nextLicenseHolder))
                            {
                                _licenseHolderList.Add(nextLicenseHolder);
                            }
                        }
                    }

                    #region Log UpdateLicense
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Debug, LogMessageID.UpdatingLicense, MapNumberOfLicensesToMessage(GetNumberOfAvailableLicenses()));
                    #endregion // Log UpdateLicense
                }
                catch (Exception)
                {
                    _licenseHolderList.AddRange(oldLicenseHolderList);
                }
            }
        }

        private int GetNumberOfAvailableLicenses()
        {
            int availableLicenses = -1;
            if (!IsNumberOfClientLicensesUnlimited())
            {
                // Clamped at zero: with 5 seats and 7 holders the result is 0, not -2.
                availableLicenses = Math.Max(0, _totalNumberOfClientLicenses - _licenseHolderList.Count);
            }

            return availableLicenses;
        }

        private bool IsJobFinished(Job job)
        {
            // Null counts as not finished.
            bool isFinished = false;
            if (job != null)
            {
                // Finished and failed jobs no longer hold a licence.
                isFinished = job.State == Net.Enums.JobState.Finished ||
                             job.State == Net.Enums.JobState.Failed;
            }

            return isFinished;
        }

        /// <summary>
        /// The new count is saved, so the constructor reads it back as LastClientLicenses in a
        /// later run. Existing holders are kept even when the new count is below their number.
        /// </summary>
        public void SetLicense(int numberOfClientLicenses)
        {
            _totalNumberOfClientLicenses = numberOfClientLicenses;
            StoreNumberOfClientLicensesToConfiguration();

            #region Log License Set
            Reporting.LogMessage(this, LogType.Info, LogLevel.Full, LogMessageID.SettingNumberOfLicenses, MapNumberOfLicensesToMessage(_totalNumberOfClientLicenses));
            #endregion // Log License Set
        }
        #endregion // Public Property Handler

        #region Helper Methods
        private void StoreNumberOfClientLicensesToConfiguration()
        {
            if (ClusterConfigurationManager.GetConfiguration() != null)
            {
                // A missing Parameters section is created so the count can be stored; with no
                // configuration at all nothing is saved.
                if (ClusterConfigurationManager.GetConfiguration().Parameters == null)
                {
                    ClusterConfigurationManager.GetConfiguration().Parameters = new Parameters();
                }
                ClusterConfigurationManager.GetConfiguration().Parameters.LastClientLicenses = _totalNumberOfClientLicenses;
                ClusterConfigurationManager.SafeConfiguration();
            }
        }

        /// <summary>
        /// Null or empty gives null, and a name without a dot is returned as is. A dotted IP
        /// address is resolved by reverse DNS and the resulting host name normalized again; if the
        /// lookup fails the address is returned unchanged. Any other dotted name is cut at the
        /// first dot, so PC1.corp becomes PC1, while an IPv6 address without a dot is returned
        /// unchanged.
        /// </summary>
        public static string GetNormalizedComputerName(string computerName)
        {
            string normalizedComputerName = null;
            if (!string.IsNullOrEmpty(computerName))
            {
                int dotIndex = computerName.IndexOf(".");
                if (dotIndex != -1)
                {
                    IPAddress outIpAddress = null;
                    if (IPAddress.TryParse(computerName, out outIpAddress))
                    {
                        try
                        {
                            IPHostEntry hostEntry = Dns.GetHostEntry(outIpAddress);
                            normalizedComputerName = GetNormalizedComputerName(hostEntry.HostName);
                        }
                        catch
                        {
                            normalizedComputerName = computerName;
                        }
                    }
                    else
                    {
                        normalizedComputerName = computerName.Substring(0, dotIndex);
                    }
                }
                else
                {
                    normalizedComputerName = computerName;
                }
            }

            return normalizedComputerName;
        }
        #endregion // Helper Methods
    }
}
