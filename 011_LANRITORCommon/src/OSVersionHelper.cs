using System;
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
    }
}
