using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using LANRITOR.Common;

namespace Midalin.MW.OM.Business.Common
{
    /// <summary>
    /// Facts about the OM installation and the machine it runs on.
    /// </summary>
    public static class OMHelpers
    {
        private const string InstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        /// <summary>
        /// True when this installation is a Device Manager (the setup writes IsOML=True under the
        /// install key); a missing or non-boolean value means Onsite Manager.
        /// </summary>
        public static bool IsOML()
        {
            bool isOML;
            return bool.TryParse(Utils.ReadRegistryValue(InstallKey, "IsOML"), out isOML) && isOML;
        }

        /// <summary>
        /// True when the address (or host name) names this machine.
        /// </summary>
        public static bool IsThisDevice(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            if (string.Equals(ipAddress, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(ipAddress, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            IPAddress address;
            if (!IPAddress.TryParse(ipAddress, out address))
            {
                return false;
            }
            if (IPAddress.IsLoopback(address))
            {
                return true;
            }
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
                .Any(ua => ua.Address.Equals(address));
        }
    }
}
