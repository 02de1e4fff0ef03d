/*
 * Declares P/Invoke entry points into advapi32 for the Local Security Authority and account
 * lookups. LsaWrapper uses some of them and opens an LSA policy handle, for a named system or the
 * local one, in its constructor. Through that handle it grants or removes one right for an
 * account, resolving the account name to an HGlobal SID that it frees afterwards. It can also
 * check whether the current user holds a right, either directly or through a group. Failing
 * NTSTATUS results become .NET exceptions, and the handle is closed by Dispose or by the
 * finalizer.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;

namespace LANRITOR.ManagementTools.Server.WindowsServices
{
    #region Win32 Security interop.
    /// <summary>Win32 Interop class.</summary>
    internal sealed class Win32Sec
    {
        #region LSA Functions
        /// <summary>Declaration for LsaOPenPolicy.</summary>
        [DllImport("advapi32", SetLastError = true, CharSet = CharSet.Unicode), SuppressUnmanagedCodeSecurity]
        internal static extern uint LsaOpenPolicy(
            LSA_UNICODE_STRING[] SystemName,
            ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
            Int32 AccessMask,
            out IntPtr PolicyHandle);

        /// <summary>Declaration for LsaAddAccountRights.</summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern uint LsaAddAccountRights(
            IntPtr PolicyHandle,
            IntPtr pSID,
            LSA_UNICODE_STRING[] UserRights,
            int CountOfRights);

        /// <summary>Declaration for LsaRemoveAccountRights.</summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern uint LsaRemoveAccountRights(
            IntPtr PolicyHandle,
            IntPtr pSID,
            [MarshalAs(UnmanagedType.U1)]
			bool AllRights,
            LSA_UNICODE_STRING[] UserRights,
            uint CountOfRights);

        /// <summary>Declaration for LsaLookupNames2.</summary>
        [DllImport("advapi32", SetLastError = true, CharSet = CharSet.Unicode), SuppressUnmanagedCodeSecurity]
        internal static extern int LsaLookupNames2(
            IntPtr PolicyHandle,
            uint Flags,
            uint Count,
            LSA_UNICODE_STRING[] Names,
            ref IntPtr ReferencedDomains,
            ref IntPtr Sids);

        /// <summary>Declaration for LookupAccountName.</summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool LookupAccountName(
            string lpSystemName,
            string lpAccountName,
            IntPtr psid,
            ref int cbsid,
            StringBuilder domainName,
            ref int cbdomainLength,
            ref int use);

        /// <summary> Declaration for IsValidSid.</summary>
        [DllImport("advapi32.dll")]
        private static extern bool IsValidSid(IntPtr pSid);

        /// <summary>Declaration for LsaNtStatusToWinError.</summary>
        [DllImport("advapi32")]
        internal static extern int LsaNtStatusToWinError(int NTSTATUS);
        #endregion

        #region Misc Functions
        /// <summary>Declaration for LsaClose.</summary>
        [DllImport("advapi32")]
        internal static extern int LsaClose(IntPtr PolicyHandle);

        /// <summary>Declaration for LsaFreeMemory.</summary>
        [DllImport("advapi32")]
        internal static extern int LsaFreeMemory(IntPtr Buffer);
        #endregion

        #region Account Functions
        /// <summary>Declaration for OpenPolicy.</summary>
        [DllImport("advapi32"), SuppressUnmanagedCodeSecurity]
        internal static extern int OpenPolicy(
            LSA_UNICODE_STRING[] ServerName,
            Int32 DesiredAccess,
            out IntPtr PolicyHandle);

        /// <summary>Declaration for GetAccountSid.</summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int GetAccountSid(
            LSA_UNICODE_STRING[] SystemName,
            LSA_UNICODE_STRING[] AccountName,
            ref IntPtr Sids);

        /// <summary>Declaration for SetPrivilegeOnAccount.</summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int SetPrivilegeOnAccount(
            IntPtr PolicyHandle,
            IntPtr pSID,
            LSA_UNICODE_STRING[] UserRights,
            int bEnable);

        /// <summary>Declaration for LsaEnumerateAccountsWithUserRight.</summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint LsaEnumerateAccountsWithUserRight(
            IntPtr PolicyHandle,
            LSA_UNICODE_STRING[] UserRights,
            out IntPtr EnumerationBuffer,
            out int CountReturned);

        /// <summary>Declaration for ConvertSidToStringSid.</summary>
        [DllImport("advapi32", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool ConvertSidToStringSid(
            IntPtr pSid,
            out StringBuilder strSid);

        /// <summary>Declaration for LookupAccountSid.</summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LookupAccountSid(
            string lpSystemName,
            [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
            StringBuilder lpName,
            ref uint cchName,
            StringBuilder ReferencedDomainName,
            ref uint cchReferencedDomainName,
            out SidNameUse peUse);
        #endregion
    }
    #endregion Win32 Security interop.

    /// <summary>Utility class to manipulate LSA Functions.</summary>
    public sealed class LsaWrapper : IDisposable
    {
        /// <summary>
        /// NTSTATUS values compared against LSA results. The first three are mapped to specific
        /// .NET exceptions, and STATUS_NO_MORE_ENTRIES is let through by DoesCurrentUserHasRight
        /// instead of throwing.
        /// </summary>
        private const uint STATUS_ACCESS_DENIED = 0xC0000022;
        private const uint STATUS_INSUFFICIENT_RESOURCES = 0xC000009A;
        private const uint STATUS_NO_MEMORY = 0xC0000017;
        private const uint STATUS_NO_MORE_ENTRIES = 0x8000001A;

        /// <summary>
        /// One element of the array LsaEnumerateAccountsWithUserRight returns; it holds only a SID
        /// pointer, so elements sit one pointer size apart.
        /// </summary>
        private struct LSA_ENUMERATION_INFORMATION
        {
            internal IntPtr PSid;
        }

        private struct LSA_REFERENCED_DOMAIN_LIST
        {
            internal uint Entries;
            internal LSA_TRUST_INFORMATION Domains;
        }

        /// <summary>
        /// Matches one entry of the array LsaLookupNames2 writes through its Sids output, with the
        /// fields in native order.
        /// </summary>
        private struct LSA_TRANSLATED_SID2
        {
            internal SidNameUse Use;
            internal IntPtr Sid;
            internal int DomainIndex;
            private uint Flags;
        }

        private struct LSA_TRUST_INFORMATION
        {
            internal LSA_UNICODE_STRING Name;
            internal IntPtr Sid;
        }

        /// <summary>Access enumerator. Amalgamation of all access options.</summary>
        private enum Access : int
        {
            /// <summary>
            /// Access masks for LsaOpenPolicy. The constructor always requests POLICY_ALL_ACCESS,
            /// so a caller not granted that access gets STATUS_ACCESS_DENIED, which surfaces as
            /// UnauthorizedAccessException.
            /// </summary>
            POLICY_READ = 0x00020006,
            POLICY_ALL_ACCESS = 0x000F0FFF,
            POLICY_EXECUTE = 0x00020801,
            POLICY_WRITE = 0x000207F8,
        }

        /// <summary>
        /// Policy handle owned by this instance; it is reset to IntPtr.Zero after LsaClose, which
        /// is how Dispose knows it is already closed.
        /// </summary>
        private IntPtr lsaHandle;
        /// <summary>
        /// Null means the local machine. The same value goes to LookupAccountName in GetSID, so
        /// account names are resolved on the system whose policy is open.
        /// </summary>
        private readonly string systemName;

        /// <summary>Default constructor.</summary>
        public LsaWrapper() : this(null) { }
        /// <summary>Constructor. Takes a name systemName parameter for the local system.</summary>
        /// <param name="systemName">The name of the system.</param>
        public LsaWrapper(string systemName)
        {
            // Object attributes are reserved, so initialize to zeros.
            LSA_OBJECT_ATTRIBUTES objectAttributes;
            objectAttributes.RootDirectory = IntPtr.Zero;
            objectAttributes.ObjectName = IntPtr.Zero;
            objectAttributes.Attributes = 0;
            objectAttributes.SecurityDescriptor = IntPtr.Zero;
            objectAttributes.SecurityQualityOfService = IntPtr.Zero;
            // Length is the only member given a non-zero value: the marshaled size of the
            // structure.
            objectAttributes.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));

            // Initialize a pointer for the policy handle.
            lsaHandle = IntPtr.Zero;
            this.systemName = systemName;

            // A null array is marshaled as a null pointer, which makes LsaOpenPolicy open the
            // local system; otherwise a one-element array names the remote machine.
            LSA_UNICODE_STRING[] machineName = null;

            // Initialize the LSA_UNICODE_STRING for the LSA system name.
            if (systemName != null)
            {
                machineName = new LSA_UNICODE_STRING[1];
                machineName[0] = InitLsaString(systemName);
            }

            // Get a handle to the LSA.
            uint hresult = Win32Sec.LsaOpenPolicy(machineName, ref objectAttributes, (int)Access.POLICY_ALL_ACCESS, out lsaHandle);

            // If there are any problems, throw an exception.
            if (hresult == 0)
            {
                // Zero is STATUS_SUCCESS, and the opened handle is kept in lsaHandle.
                return;
            }

            if (hresult == STATUS_ACCESS_DENIED)
                throw new UnauthorizedAccessException();

            if ((hresult == STATUS_INSUFFICIENT_RESOURCES) || (hresult == STATUS_NO_MEMORY))
                throw new OutOfMemoryException();

            // Any other status is converted to a Win32 error code, and Win32Exception turns that
            // code into a system message.
            throw new Win32Exception(Win32Sec.LsaNtStatusToWinError((int)hresult));
        }

        /// <summary>Adds rights to an account.</summary>
        /// <param name="strAccountName">The account to add.</param>
        /// <param name="strPrivilege">The privilege to add.</param>
        public void AddPrivileges(string strAccountName, string strPrivilege)
        {
            // Pointer for the account SID.
            IntPtr pSID = GetSID(strAccountName);
            // GetSID allocates pSID with AllocHGlobal, so the finally block frees it whether the
            // add succeeds or throws; if GetSID itself throws, it frees its own buffer.
            try
            {

            // Initialize a Unicode string.
            LSA_UNICODE_STRING[] userRights = new LSA_UNICODE_STRING[1];
            userRights[0] = InitLsaString(strPrivilege);

            // Add the right to the account.
            uint hr = 0;
            // The count of 1 matches the single-element rights array.
            hr = Win32Sec.LsaAddAccountRights(lsaHandle, pSID, userRights, 1);

            // Verify if it was successful or if there are any problems.
            if (hr == 0)
            {
                return;
            }

            // Same status mapping as the constructor: access denied, then the two out-of-memory
            // codes, then a generic Win32Exception.
            if (hr == STATUS_ACCESS_DENIED)
                throw new UnauthorizedAccessException();

            if ((hr == STATUS_INSUFFICIENT_RESOURCES) || (hr == STATUS_NO_MEMORY))
                throw new OutOfMemoryException();

            throw new Win32Exception(Win32Sec.LsaNtStatusToWinError((int)hr));
            }
            finally
            {
                Marshal.FreeHGlobal(pSID);
            }
        }

        /// <summary>Removes rights of an account.</summary>
        /// <param name="strAccountName">The account to remove rights.</param>
        /// <param name="strPrivilege">The privilege to remove.</param>
        public void RemovePrivileges(string strAccountName, string strPrivilege)
        {
            // Pointer for the account SID.
            IntPtr pSID = GetSID(strAccountName);
            try
            {

            // Initialize a Unicode string.
            LSA_UNICODE_STRING[] userRights = new LSA_UNICODE_STRING[1];
            userRights[0] = InitLsaString(strPrivilege);

            // Remove the right from the account.
            uint hr = 0;
            // Passing false for AllRights removes only the listed right and leaves the account's
            // other rights in place.
            hr = Win32Sec.LsaRemoveAccountRights(lsaHandle, pSID, false, userRights, 1);

            // Verify if it was successful or if there are any problems.
            if (hr == 0)
            {
                return;
            }

            if (hr == STATUS_ACCESS_DENIED)
                throw new UnauthorizedAccessException();

            if ((hr == STATUS_INSUFFICIENT_RESOURCES) || (hr == STATUS_NO_MEMORY))
                throw new OutOfMemoryException();

            throw new Win32Exception(Win32Sec.LsaNtStatusToWinError((int)hr));
            }
            finally
            {
                Marshal.FreeHGlobal(pSID);
            }
        }

        /// <summary>Determines whether the current user holds the specified privilege.</summary>
        /// <param name="strPrivilege">The privilege to verify.</param>
        /// <returns>True if the current user holds the privilege, false if otherwise.</returns>
        public bool DoesCurrentUserHasRight(string strPrivilege)
        {
            // Stays false unless an enumerated entry matches the user or one of the user's groups.
            bool bRes = false;
            IntPtr EnumerationBuffer;
            int countReturned;

            LSA_UNICODE_STRING[] userRights = new LSA_UNICODE_STRING[1];
            userRights[0] = InitLsaString(strPrivilege);

            // Lists the SID of every account or group holding the right under the open policy;
            // countReturned gives how many elements the native buffer holds.
            uint status = Win32Sec.LsaEnumerateAccountsWithUserRight(lsaHandle,
                              userRights,
                              out EnumerationBuffer,
                              out countReturned);
            // Any other failure throws before the try block is entered, so the finally block with
            // LsaFreeMemory runs only after a zero or no-more-entries status.
            if (status != 0 && status != STATUS_NO_MORE_ENTRIES)
                throw new Win32Exception(Win32Sec.LsaNtStatusToWinError((int)status));
            try
            {

                // Each element is copied out of the native buffer, stepping by the struct's
                // marshaled size. For example, on a 64-bit process with 3 entries the reads happen
                // at offsets 0, 8 and 16.
                LSA_ENUMERATION_INFORMATION[] Entries = new LSA_ENUMERATION_INFORMATION[countReturned];

                IntPtr Next = EnumerationBuffer;

                for (int i = 0;
                            i < countReturned;
                            i++)
                {
                    Entries[i]
                        = (LSA_ENUMERATION_INFORMATION)Marshal.PtrToStructure(Next,
                                                                              typeof(LSA_ENUMERATION_INFORMATION));

                    Next += Marshal.SizeOf(typeof(LSA_ENUMERATION_INFORMATION));
                }

                // The current user's domain\name, lower-cased, is compared with each entry's
                // lower-cased NTAccount form, which makes the name comparison case-insensitive.
                string CurUser = Environment.UserDomainName + @"\" +
                                 Environment.UserName;

                CurUser = CurUser.ToLower();
                // The right may also be held through one of the user's groups.
                IdentityReferenceCollection CurGroups = WindowsIdentity.GetCurrent().Groups;

                foreach (LSA_ENUMERATION_INFORMATION Entry in Entries)
                {
                    StringBuilder strSid = new StringBuilder();
                    // Each SID is turned into its string form and then into a SecurityIdentifier,
                    // so it can be translated to an account name and looked up among the token's
                    // groups.
                    Win32Sec.ConvertSidToStringSid(Entry.PSid, out strSid);

                    SecurityIdentifier sidIdentifier
                        = new SecurityIdentifier(strSid.ToString());

                    System.Security.Principal.NTAccount acc;
                    // A SID that cannot be mapped to an account name is skipped entirely, which
                    // means it is not checked against the groups either.
                    try
                    {
                        acc = (System.Security.Principal.NTAccount)sidIdentifier.Translate(typeof(System.Security.Principal.NTAccount));
                    }
                    catch (IdentityNotMappedException)
                    {
                        continue;
                    }

                    // A match on the user's own name, or on any group SID in the current token
                    // (for example a local group the user belongs to), ends the search with true.
                    if (acc.ToString().ToLower() == CurUser || CurGroups.Contains(sidIdentifier))
                    {
                        bRes = true;
                        break;
                    }
                }
            }

            finally
            {
                // The enumeration buffer is allocated by LSA, so it is released with LsaFreeMemory
                // rather than Marshal.FreeHGlobal.
                Win32Sec.LsaFreeMemory(EnumerationBuffer);
            }

            return bRes;
        }

        /// <summary>Dispose method.</summary>
        public void Dispose()
        {
            // Because of the zero check, repeated calls to Dispose close the handle only once.
            if (lsaHandle != IntPtr.Zero)
            {
                Win32Sec.LsaClose(lsaHandle);
                lsaHandle = IntPtr.Zero;
            }
            // After an explicit Dispose the finalizer is suppressed, so it does not run later for
            // an already released handle.
            GC.SuppressFinalize(this);
        }

        /// <summary>Destructor.</summary>
        ~LsaWrapper()
        {
            // Closes the policy handle when the object is collected without Dispose having been
            // called.
            Dispose();
        }

        /// <summary>Get the SID of the account, and put it into the IntPtr.</summary>
        /// <param name="strAccount">The account to get the SID.</param>
        /// <returns>Pointer to the SID.</returns>
        private IntPtr GetSID(string strAccount)
        {
            // Returns an HGlobal block that the caller owns and must free with
            // Marshal.FreeHGlobal, as AddPrivileges and RemovePrivileges do.
            IntPtr pSID = IntPtr.Zero;

            // Size of the SID.
            int cbSID = 0;

            StringBuilder sbName = new StringBuilder();
            int cbSystemName = 0;

            // Obtain the SID of the specified account.
            int use = 0;
            // Uses the two-call pattern of LookupAccountName. The first call, with a null buffer
            // and zero sizes, is expected to fail and is not checked; it reports the needed SID
            // size in cbSID and the domain-name length in cbSystemName.
            Win32Sec.LookupAccountName(systemName, strAccount, pSID, ref cbSID, sbName, ref cbSystemName, ref use);

            // Buffers are sized from the lengths reported by the first call, so the second call
            // has room for the SID and the domain name.
            sbName = new StringBuilder(cbSystemName);
            pSID = Marshal.AllocHGlobal(cbSID);

            // An account that cannot be resolved makes this call fail, and its Win32 error is
            // thrown after the buffer is released.
            if (!Win32Sec.LookupAccountName(systemName, strAccount, pSID, ref cbSID, sbName, ref cbSystemName, ref use))
            {
                // The last error is read before FreeHGlobal so that the free cannot overwrite it.
                int error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(pSID);
                throw new Win32Exception(error);
            }

            return pSID;
        }

        /// <summary>Initialize a lsa string.</summary>
        /// <param name="s">The string to initialize.</param>
        /// <returns>The initialized string.</returns>
        private static LSA_UNICODE_STRING InitLsaString(string s)
        {
            // Unicode strings max. 32KB
            if (s.Length > 0x7ffe)
                throw new ArgumentException("String too long");

            LSA_UNICODE_STRING lus = new LSA_UNICODE_STRING();
            lus.Buffer = s;
            // Length counts bytes without a terminator, so "abc" gives 6, and MaximumLength adds
            // one character, giving 8. At the 32766-character limit these are 65532 and 65534,
            // both still within UInt16.
            lus.Length = (UInt16)(s.Length * sizeof(char));
            lus.MaximumLength = (UInt16)(lus.Length + sizeof(char));

            return lus;
        }
    }
}
