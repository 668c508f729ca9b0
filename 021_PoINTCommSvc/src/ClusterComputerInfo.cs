/*
 * Holds one cluster member as a computer name plus an optional IP address, read from and written
 * back to a single "name;address" string. Set parses the string, Get rebuilds it, and GetName and
 * IsSet report whichever part is present.
 */
using System;
using System.Text;

namespace PoINT.CommSvc
{
    internal class ClusterComputerInfo
    {
        private string _computerName;
        private string _ipAddress;

        public string ComputerName
        {
            get
            {
                return _computerName;
            }
            set
            {
                _computerName = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }

        /// <summary>
        /// True when at least one of the two parts is non-empty, matching the cases where GetName
        /// returns a value.
        /// </summary>
        public bool IsSet
        {
            get
            {
                return (!string.IsNullOrEmpty(_computerName) || !string.IsNullOrEmpty(_ipAddress));
            }
        }

        internal void Set(string clusterMemberString)
        {
            _computerName = null;
            _ipAddress = null;

            if (!string.IsNullOrEmpty(clusterMemberString))
            {
                int index;
                
                index = clusterMemberString.IndexOf(";");

                if (index == -1)
                {
                    // There is no separator char in the string, thus assume this is the computer name
                    _computerName = clusterMemberString;
                    return;
                }
                // Assign computer name and IP address to the fields respectively
                _computerName = clusterMemberString.Substring(0, index);
                _ipAddress = clusterMemberString.Substring(index + 1);
            }
        }

        /// <summary>
        /// Produces the inverse of Set. An empty name with an address gives ";address", which Set
        /// turns back into an empty name. With both parts empty the result is an empty string.
        /// </summary>
        internal string Get()
        {
            StringBuilder       member;

            member = new StringBuilder();
            
            if (!string.IsNullOrEmpty(_computerName))
            {
                member.Append(_computerName);
            }

            if (!string.IsNullOrEmpty(_ipAddress))
            {
                member.AppendFormat(";{0}", _ipAddress);
            }

            return member.ToString();
        }

        /// <summary>
        /// Prefers the computer name and falls back to the IP address. Returns null when neither is
        /// set.
        /// </summary>
        public string GetName()
        {
            string          name;

            name = null;
            
            if (!string.IsNullOrEmpty(_computerName))
            {
                name = _computerName;
            }
            else if (!string.IsNullOrEmpty(_ipAddress))
            {
                name = _ipAddress;
            }

            return name;
        }
    }
}
