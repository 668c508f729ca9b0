/*
 * Public description of one share permission: an identity and a set of access flags.
 * WindowsShareManager turns each rule into a SecurityDescriptor, using the identity's string value
 * and the translated flags.
 */
using System;
using System.Security.Principal;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* AccessType
    //*********************************************************************************
    [Flags()]
    public enum ShareAccessType
    {
        Read = 1,
        Write = 2,
        /// <summary>
        /// All is its own bit (8), apart from Read, Write and Execute, so Change (1|2|4 = 7) does
        /// not include All.
        /// </summary>
        All = 8,
        Execute = 4,
        /// <summary>
        /// The Windows share permission "Change": read, write and execute, short of All.
        /// </summary>
        Change = Read | Write | Execute
    }

    //*********************************************************************************
    //* ShareAccessRule
    //*********************************************************************************
    public class ShareAccessRule
    {
        private IdentityReference _identityReference;
        private ShareAccessType _acccessType;

        /// <summary>
        /// Neither argument is checked; a null identity only fails later, when the rule is mapped
        /// and its Value is read.
        /// </summary>
        public ShareAccessRule(IdentityReference identityReference, ShareAccessType accessType)
        {
            _identityReference = identityReference;
            _acccessType = accessType;
        }

        public ShareAccessType AcccessType
        {
            get { return _acccessType; }
        }
        public IdentityReference IdentityReference
        {
            get { return _identityReference; }
        }
    }
}
