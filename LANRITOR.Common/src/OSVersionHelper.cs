using System;
using System.Linq;
using System.Management;

namespace LANRITOR.Common
{
    public static class OSVersionHelper
    {
        /// <summary>
        /// True on a client edition of Windows (Win32_OperatingSystem.ProductType 1). When the
        /// query fails, false is returned with the reason in errorMessage.
        /// </summary>
        public static bool IsWorkStation(out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT ProductType FROM Win32_OperatingSystem WHERE Primary='true'"))
                {
                    foreach (ManagementObject os in searcher.Get())
                    {
                        return Convert.ToUInt32(os["ProductType"]) == 1;
                    }
                }
                errorMessage = "No operating system found.";
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        public static bool IsSupportedOsForDM()
        {
            return IsSupportedOs();
        }

        public static bool IsSupportedOsForOM()
        {
            return IsSupportedOs();
        }

        /// <summary>
        /// What the installers require: Windows 7 SP1 on a workstation, Windows Server 2008 SP2 on
        /// a server, or a later version.
        /// </summary>
        private static bool IsSupportedOs()
        {
            string errorMessage;
            bool workstation = IsWorkStation(out errorMessage);
            Version minimum = workstation ? new Version(6, 1) : new Version(6, 0);
            int minimumServicePack = workstation ? 1 : 2;
            System.OperatingSystem os = Environment.OSVersion;
            Version version = new Version(os.Version.Major, os.Version.Minor);
            string digits = new string(os.ServicePack.Where(char.IsDigit).ToArray());
            int servicePack = digits.Length > 0 ? int.Parse(digits) : 0;
            return version > minimum || (version == minimum && servicePack >= minimumServicePack);
        }
    }
}
