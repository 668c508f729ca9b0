using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// This class is used to add the right to logon as a service for the specified user.
    /// </summary>
    internal class Authentication
    {

        private class NativeAccess
        {

            /// <summary>
            /// Mirrors the native LSA_UNICODE_STRING layout, so the field order and types must stay
            /// as they are for marshaling to work.
            /// </summary>
            internal struct LSA_UNICODE_STRING
            {
                public UInt16 Length;
                public UInt16 MaximumLength;
                public IntPtr Buffer;


                public LSA_UNICODE_STRING(String str)
                {
                    Length = 0;
                    MaximumLength = 0;
                    Buffer = IntPtr.Zero;
                    SetTo(str);
                }


                /// <summary>
                /// Allocates unmanaged memory that only Clean releases, so calling SetTo again
                /// without Clean leaks the previous buffer.
                /// </summary>
                public void SetTo(String str)
                {
                    Buffer = Marshal.StringToHGlobalUni(str);
                    // Length counts bytes without the terminator; for example "abc" gives 6. A
                    // null string throws here, after the buffer has been allocated.
                    Length = (UInt16)(str.Length * 2);
                    MaximumLength = Length;
                }


                /// <summary>
                /// Reads up to the first null character rather than using Length, so it depends on
                /// the buffer being null-terminated.
                /// </summary>
                public override String ToString()
                {
                    String str = Marshal.PtrToStringUni(Buffer);
                    return str;
                }


                /// <summary>
                /// Safe to call more than once because the buffer is reset to zero after being
                /// freed.
                /// </summary>
                public void Clean()
                {
                    if (Buffer != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(Buffer);
                    }
                    Buffer = IntPtr.Zero;
                    Length = 0;
                    MaximumLength = 0;
                }
            }

            /// <summary>
            /// The values are access-mask bits that get combined and passed as a uint to
            /// LsaOpenPolicy.
            /// </summary>
            [Flags]
            internal enum AccessPolicy : long
            {
                POLICY_VIEW_LOCAL_INFORMATION = 0x00000001L,
                POLICY_VIEW_AUDIT_INFORMATION = 0x00000002L,
                POLICY_GET_PRIVATE_INFORMATION = 0x00000004L,
                POLICY_TRUST_ADMIN = 0x00000008L,
                POLICY_CREATE_ACCOUNT = 0x00000010L,
                POLICY_CREATE_SECRET = 0x00000020L,
                POLICY_CREATE_PRIVILEGE = 0x00000040L,
                POLICY_SET_DEFAULT_QUOTA_LIMITS = 0x00000080L,
                POLICY_SET_AUDIT_REQUIREMENTS = 0x00000100L,
                POLICY_AUDIT_LOG_ADMIN = 0x00000200L,
                POLICY_SERVER_ADMIN = 0x00000400L,
                POLICY_LOOKUP_NAMES = 0x00000800L,
                POLICY_NOTIFICATION = 0x00001000L
            }

            internal struct LSA_OBJECT_ATTRIBUTES
            {
                public uint Length;
                public IntPtr RootDirectory;
                public LSA_UNICODE_STRING ObjectName;
                public uint Attributes;
                public IntPtr SecurityDescriptor;
                public IntPtr SecurityQualityOfService;
            }


            internal enum SidNameUse : int
            {
                User = 1,
                Group,
                Domain,
                Alias,
                KnownGroup,
                DeletedAccount,
                Invalid,
                Unknown,
                Computer
            }

            internal struct LSA_TRANSLATED_NAME
            {
                internal SidNameUse Use;
                internal LSA_UNICODE_STRING Name;
                internal Int32 DomainIndex;
            }

            /// <summary>
            /// The private Flags field is kept only so the structure size matches the native one
            /// when records are read from the returned array.
            /// </summary>
            internal struct LSA_TRANSLATED_SID2
            {
                internal SidNameUse Use;
                internal IntPtr Sid;
                internal Int32 DomainIndex;
                private UInt32 Flags;
            }

            [DllImport("advapi32.dll", SetLastError = true,
                EntryPoint = "LsaOpenPolicy")]
            internal static extern uint LsaOpenPolicy(
                                        ref LSA_UNICODE_STRING SystemName,
                                        ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
                                        uint DesiredAccess,
                                        out IntPtr PolicyHandle);

            [DllImport("advapi32.dll", SetLastError = true,
                EntryPoint = "LsaEnumerateAccountRights")]
            internal static extern uint LsaEnumerateAccountRights(IntPtr PolicyHandle,
                                        IntPtr AccountSid, out IntPtr UserRights,
                                        out uint CountOfRights);

            [DllImport("advapi32.dll", SetLastError = true,
                EntryPoint = "LsaAddAccountRights")]
            internal static extern uint LsaAddAccountRights(IntPtr PolicyHandle,
                                        IntPtr AccountSid, LSA_UNICODE_STRING[] UserRights,
                                        uint CountOfRights);

            [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true),
            SuppressUnmanagedCodeSecurity]
            internal static extern uint LsaLookupNames2(
                            IntPtr PolicyHandle,
                            uint Flags,
                            uint Count,
                            LSA_UNICODE_STRING[] Names,
                            ref IntPtr ReferencedDomains,
                            ref IntPtr Sids);

            [DllImport("advapi32.dll", SetLastError = true,
                EntryPoint = "LsaFreeMemory")]
            internal static extern uint LsaFreeMemory(IntPtr pBuffer);

            [DllImport("advapi32.dll", SetLastError = true,
                EntryPoint = "LsaClose")]
            internal static extern uint LsaClose(IntPtr ObjectHandle);

            [DllImport("advapi32.dll",
                EntryPoint = "LsaNtStatusToWinError")]
            internal static extern uint LsaNtStatusToWinError(uint status);

        }

        /// <summary>
        /// Obtains a handle to the computer's policy object.
        /// </summary>
        /// <returns>A reference to the policy object.</returns>
        private static IntPtr OpenPolicy()
        {
            IntPtr ptrPolicy = IntPtr.Zero;
            // A zeroed name with a null buffer targets the local machine's policy.
            NativeAccess.LSA_UNICODE_STRING sysName = new NativeAccess.LSA_UNICODE_STRING();
            NativeAccess.LSA_OBJECT_ATTRIBUTES objectAttributes = new NativeAccess.LSA_OBJECT_ATTRIBUTES();
            // Opening the policy with only account creation and name lookup is enough for
            // enumerating and adding rights and for translating names.
            NativeAccess.AccessPolicy desiredAccess = NativeAccess.AccessPolicy.POLICY_CREATE_ACCOUNT |
                NativeAccess.AccessPolicy.POLICY_LOOKUP_NAMES;
            uint status = 0;
            status = NativeAccess.LsaOpenPolicy(ref sysName, ref objectAttributes, 
                (uint)desiredAccess, out ptrPolicy);
            // Throws on failure, so callers receive a valid handle that they must close with
            // LsaClose.
            EvaluateStatus(status, "LsaOpenPolicy");

            return ptrPolicy;
        }


        /// <summary>
        /// Indicates whether a privilege is in a privilege list
        /// or not.
        /// </summary>
        /// <param name="uniPrivilegeName">A structure containing the name of a 
        /// privilege.</param>
        /// <param name="numRights">The number of privileges in the privilege
        /// list.</param>
        /// <param name="rightsPtr">A pointer to a buffer containing an array
        /// of privileges represented as 
        /// LSA_UNICODE_STRING structures.</param>
        /// <returns>True if the supplied privilege name is in the 
        /// privilege list; otherwise, false.</returns>
        private static bool IsPrivilegeInList(
            NativeAccess.LSA_UNICODE_STRING uniPrivilegeName, uint numRights,
            IntPtr rightsPtr)
        {
            // Takes ownership of rightsPtr and always frees it with LsaFreeMemory, even when a
            // match is found early, so callers must not free it again.
            bool bRtn = false;

            if (rightsPtr != IntPtr.Zero)
            {
                try
                {
                    IntPtr ptr = rightsPtr;
                    for (int i = 0; i < (long)numRights; i++)
                    {
                        // Get the item at this location
                        NativeAccess.LSA_UNICODE_STRING item =
                            (NativeAccess.LSA_UNICODE_STRING)Marshal.PtrToStructure(ptr,
                                typeof(NativeAccess.LSA_UNICODE_STRING));
                        // The comparison is case-sensitive because ignoreCase is false.
                        if (String.Compare(uniPrivilegeName.ToString(),
                            item.ToString(), false) == 0)
                        {
                            bRtn = true;
                            break;
                        }

                        // Move to next item in the list
                        ptr = new IntPtr(ptr.ToInt64() + Marshal.SizeOf(item));
                    }
                }
                finally
                {
                    // Clean up rights
                    NativeAccess.LsaFreeMemory(rightsPtr);
                }

            }

            return bRtn;
        }

        /// <summary>
        /// Grants a privilege to the specified user.
        /// </summary>
        /// <param name="securityIdentifier">Security identifier of the user.</param>
        /// <param name="privilegeName">Privilege name.</param>
        public static void GrantUserPrivilege(
            SecurityIdentifier securityIdentifier, string privilegeName)
        {

            uint result = 0;

            // Open policy.
            IntPtr ptrPolicy = OpenPolicy();
            try
            {
                // Setup privilege.
                NativeAccess.LSA_UNICODE_STRING privilege = 
                    new NativeAccess.LSA_UNICODE_STRING(privilegeName);

                // The status of LsaEnumerateAccountRights is not checked; when the account has no
                // rights, privRef can be zero and the list check simply returns false.
                uint privCount;      // Rights count
                IntPtr privRef;         // Rights pointer

                // Create sid memory.
                IntPtr sidPtr = Marshal.AllocHGlobal(securityIdentifier.BinaryLength);
                try
                {
                    // Copy sid to memory.
                    byte[] sid = new byte[securityIdentifier.BinaryLength];
                    securityIdentifier.GetBinaryForm(sid, 0);
                    Marshal.Copy(sid, 0, sidPtr, sid.Length);

                    // Get rights
                    NativeAccess.LsaEnumerateAccountRights(ptrPolicy, sidPtr, out privRef,
                        out privCount);

                    // Make sure privilege is not already there so we don't
                    // try to re-add it.
                    if (!IsPrivilegeInList(privilege, privCount, privRef))
                    {
                        // Create rights collection.
                        NativeAccess.LSA_UNICODE_STRING[] rights = 
                            new NativeAccess.LSA_UNICODE_STRING[] { privilege };

                        // Add the privilege.
                        result = NativeAccess.LsaAddAccountRights(ptrPolicy, sidPtr, rights, 
                            (uint)rights.Length);
                        EvaluateStatus(result, "LsaAddAccountRights");
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(sidPtr);
                }

            }
            finally
            {
                NativeAccess.LsaClose(ptrPolicy);
            }
        }


        /// <summary>
        /// Gets security identifier, domain, and sid type information
        /// for the specified account and system.
        /// </summary>
        /// <param name="account">Account name.</param>
        /// <returns>A security identifier for the account.</returns>
        public static SecurityIdentifier GetSIDInformation(string account)
        {
            SecurityIdentifier securityIdentifier = null;

            // Policy handle.
            IntPtr policyHandle = OpenPolicy();
            try
            {
                // Convert account to unicode.
                NativeAccess.LSA_UNICODE_STRING[] names = new NativeAccess.LSA_UNICODE_STRING[1];
                // The name buffer allocated for the lookup is not freed through Clean.
                names[0] = new NativeAccess.LSA_UNICODE_STRING(account);

                // Translated SID.
                IntPtr referencedDomains = IntPtr.Zero;
                IntPtr tmpSids = IntPtr.Zero;
                NativeAccess.LSA_TRANSLATED_SID2 translatedSID = new NativeAccess.LSA_TRANSLATED_SID2();
                translatedSID.Sid = IntPtr.Zero;

                uint result = 0;

                try
                {
                    // Translate name to SID.
                    result = NativeAccess.LsaLookupNames2(policyHandle, 0, (uint)names.Length, names,
                                        ref referencedDomains, ref tmpSids);
                    // Throws before tmpSids is read, so a failed lookup never dereferences a null
                    // pointer; the finally block still frees both buffers.
                    EvaluateStatus(result, "LsaLookupNames2");

                    // Get the account SID.
                    translatedSID = (NativeAccess.LSA_TRANSLATED_SID2)Marshal.PtrToStructure(tmpSids,
                        typeof(NativeAccess.LSA_TRANSLATED_SID2));

                    if (translatedSID.Sid != IntPtr.Zero)
                    {
                        // Convert SID to .NET SID.
                        SecurityIdentifier sid = new SecurityIdentifier(translatedSID.Sid);

                        // Make sure the account is meant to be an account.
                        if (sid.IsAccountSid())
                        {
                            securityIdentifier = sid;
                        }
                    }

                }
                finally
                {
                    // Free memory.
                    NativeAccess.LsaFreeMemory(tmpSids);
                    NativeAccess.LsaFreeMemory(referencedDomains);
                }

            }
            finally
            {
                // Close policy.
                NativeAccess.LsaClose(policyHandle);
            }

            return securityIdentifier;
        }

        /// <summary>
        /// Evaluates the status code that is returned from the <see cref="NativeAccess"/> functions
        /// and throws a <see cref="Win32Exception"/> if the status code is something other than zero.
        /// </summary>
        /// <param name="status">Status code</param>
        /// <param name="message">Name of the called function.</param>
        private static void EvaluateStatus(uint status, string message)
        {
            if (status != 0)
            {
                // NTSTATUS codes are translated into Win32 error codes so that Win32Exception can
                // supply the system message.
                int systemError = (int)NativeAccess.LsaNtStatusToWinError(status);
                throw new Win32Exception(systemError);
            }
        }

    }   
}
