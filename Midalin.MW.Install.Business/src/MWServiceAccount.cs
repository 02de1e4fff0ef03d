using System;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;

namespace LANRITOR.Setup
{
    /// <summary>
    /// The account the Onsite Manager service (MWExpertSystem) runs under, and the rights it needs.
    /// </summary>
    public static class MWServiceAccount
    {
        private const string EventLogReadersSid = "S-1-5-32-573";

        /// <summary>
        /// The service's logon account as the service manager keeps it (".\MWService", "DOMAIN\MWService",
        /// "LocalSystem"); empty when the service is not installed.
        /// </summary>
        public static string GetServiceAccountUserName()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\MWExpertSystem"))
            {
                object account = key == null ? null : key.GetValue("ObjectName");
                return account == null ? "" : account.ToString();
            }
        }

        public static string GetAccountNameNoDomain(string accountName)
        {
            return accountName.Substring(accountName.LastIndexOf('\\') + 1);
        }

        /// <summary>
        /// Whether the account resolves on this machine (a bare or ".\" name as a local account).
        /// </summary>
        public static bool DoesMWServiceAccountExist(string userName)
        {
            try
            {
                string name = userName.StartsWith(".\\") ? Environment.MachineName + userName.Substring(1) : userName;
                new NTAccount(name).Translate(typeof(SecurityIdentifier));
                return true;
            }
            catch (Exception ex)
            {
                SetupLog.Info(string.Format("DoesMWServiceAccountExist({0}): {1}", userName, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Lets the local system account read the event logs, which the services read as SYSTEM.
        /// </summary>
        public static void AddLocalSystemUserToEventLogReaderGroup()
        {
            try
            {
                AddToEventLogReaders();
            }
            catch (Exception ex)
            {
                SetupLog.Warn("AddLocalSystemUserToEventLogReaderGroup() exception: " + ex.ToString());
            }
        }

        // Apart, so that a machine without the account management library (Mono) fails inside the try above.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddToEventLogReaders()
        {
            using (PrincipalContext machine = new PrincipalContext(ContextType.Machine))
            using (GroupPrincipal group = GroupPrincipal.FindByIdentity(machine, IdentityType.Sid, EventLogReadersSid))
            {
                string localSystem = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Value;
                if (!group.Members.Contains(machine, IdentityType.Sid, localSystem))
                {
                    group.Members.Add(machine, IdentityType.Sid, localSystem);
                    group.Save();
                    SetupLog.Info("Added the local system account to the Event Log Readers group.");
                }
            }
        }

        /// <summary>
        /// Grants the account the right to log on as a service (through the local security policy).
        /// </summary>
        public static void AddLogonRights(string accountName)
        {
            IntPtr policy = IntPtr.Zero;
            try
            {
                SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
                byte[] sidBytes = new byte[sid.BinaryLength];
                sid.GetBinaryForm(sidBytes, 0);

                LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
                uint status = LsaOpenPolicy(IntPtr.Zero, ref attributes, PolicyCreateAccount | PolicyLookupNames, out policy);
                if (status == 0)
                {
                    LSA_UNICODE_STRING[] rights = { new LSA_UNICODE_STRING("SeServiceLogonRight") };
                    status = LsaAddAccountRights(policy, sidBytes, rights, 1);
                }

                if (status != 0)
                {
                    SetupLog.Fatal(string.Format("AddLogonRights({0}) failed, error {1}", accountName, LsaNtStatusToWinError(status)));
                }
                else
                {
                    SetupLog.Info("Granted SeServiceLogonRight to " + accountName);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("AddLogonRights({0}) exception: {1}", accountName, ex));
            }
            finally
            {
                if (policy != IntPtr.Zero)
                {
                    LsaClose(policy);
                }
            }
        }

        #region LSA
        private const int PolicyCreateAccount = 0x10;
        private const int PolicyLookupNames = 0x800;

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public string Buffer;

            public LSA_UNICODE_STRING(string value)
            {
                Buffer = value;
                Length = (ushort)(value.Length * 2);
                MaximumLength = (ushort)(Length + 2);
            }
        }

        [DllImport("advapi32.dll")]
        private static extern uint LsaOpenPolicy(IntPtr systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, int countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(uint status);
        #endregion
    }
}
