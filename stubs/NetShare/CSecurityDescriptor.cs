// Stands in for Tools::NT::Security::CSecurityDescriptor with its CDacl and CSid (the security descriptor
// classes over InitializeSecurityDescriptor, SetSecurityDescriptorDacl and the SID calls of advapi32.dll):
// the share's DACL as its access-allowed entries, each a textual SID with its access mask, in the form the
// share table stores them ("S-1-5-11=0xA0000000,...").
using System.Collections.Generic;

namespace Tools.NT.Security
{
    internal class CSecurityDescriptor
    {
        private List<string> _entries = new List<string>();

        public void AddAccessAllowedAce(string sid, uint accessMask)
        {
            _entries.Add(string.Format("{0}=0x{1:X8}", sid, accessMask));
        }

        public override string ToString()
        {
            return string.Join(",", _entries.ToArray());
        }
    }
}
