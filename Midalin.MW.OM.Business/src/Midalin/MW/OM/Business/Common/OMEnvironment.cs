using System;
using System.Management;
using LANRITOR.Common;
using LANRITOR.ManagementTools.Server.WindowsServices;
using Microsoft.Win32;

namespace Midalin.MW.OM.Business.Common
{
    /// <summary>
    /// Facts about the Windows machine an Onsite Manager is installed on, and the account settings
    /// the install makes for the service account.
    /// </summary>
    public static class OMEnvironment
    {
        private const string WindowsVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string WelcomeScreenUserListKey = WindowsVersionKey + @"\Winlogon\SpecialAccounts\UserList";

        /// <summary>
        /// The Windows product name (for example "Windows Server 2019 Standard"); empty when the
        /// registry does not hold it.
        /// </summary>
        public static string GetOSName()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WindowsVersionKey))
            {
                object name = key == null ? null : key.GetValue("ProductName");
                return name == null ? string.Empty : name.ToString();
            }
        }

        public static bool IsWorkStation(out string errorMessage)
        {
            return OSVersionHelper.IsWorkStation(out errorMessage);
        }

        /// <summary>
        /// Win32_ComputerSystem.PartOfDomain; domainRole gets its DomainRole. When the query fails,
        /// false is returned with the reason in errorMessage.
        /// </summary>
        public static bool IsPartOfDomain(ref string domainRole, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool partOfDomain = false;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT PartOfDomain, DomainRole FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject computer in searcher.Get())
                    {
                        partOfDomain = Convert.ToBoolean(computer["PartOfDomain"]);
                        domainRole = Convert.ToString(computer["DomainRole"]);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = "IsPartOfDomain() exception: " + ex.Message;
            }
            return partOfDomain;
        }

        /// <summary>
        /// Takes the account's "Deny log on through Remote Desktop Services" right away.
        /// </summary>
        public static bool UncheckDenyLogonTerminalServer(string accountName, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                using (LsaWrapper lsa = new LsaWrapper())
                {
                    lsa.RemovePrivileges(accountName, "SeDenyRemoteInteractiveLogonRight");
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "UncheckDenyLogonTerminalServer(" + accountName + ") exception: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Keeps the service account off the Windows welcome screen (Winlogon SpecialAccounts
        /// UserList value 0 under the account name without its domain).
        /// </summary>
        public static bool HideMWServiceFromWindowsWelcomeScreen(string accountName, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                string name = accountName.Substring(accountName.LastIndexOf('\\') + 1);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(WelcomeScreenUserListKey))
                {
                    key.SetValue(name, 0, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "HideMWServiceFromWindowsWelcomeScreen(" + accountName + ") exception: " + ex.Message;
                return false;
            }
        }
    }
}
