/*
 * Reduces a host name to its first label while leaving dotted IP address strings intact.
 */
namespace PoINT.CommSvc.Net.Tools
{
    using System.Net;
    using System.Net.NetworkInformation;

    public sealed class Helpers
    {
        public static string NormalizeComputerName(string computerName)
        {
            string nameToUse = null;
            int subDomainStart = 0;
            IPAddress ipAddress = null;

            if (!string.IsNullOrEmpty(computerName))
                if ((subDomainStart = computerName.IndexOf(".")) != -1)
                {
                    if (IPAddress.TryParse(computerName, out ipAddress))
                        nameToUse = computerName;
                    else
                        nameToUse = computerName.Substring(0, subDomainStart);
                }
                else nameToUse = computerName;

            return nameToUse;

        }
    }
}
