using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using IXTADOR.Common.Encryption;
using log4net;
using Microsoft.Win32;

namespace LANRITOR.Common
{
    /// <summary>
    /// Registry, install path, network name and database value helpers shared by the setup tools
    /// and the Onsite Manager.
    /// </summary>
    public static class Utils
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string OMInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        public static bool Is64BitMode()
        {
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// In a 64-bit process a key under SOFTWARE\ is moved under SOFTWARE\Wow6432Node\, where the
        /// 32-bit setup wrote it; a key that already holds Wow6432Node is left alone.
        /// </summary>
        public static string RegistryRedirectionFor64bitMode(string strKey)
        {
            if (Is64BitMode())
            {
                string match = @"SOFTWARE\";
                if (strKey.ToUpper().IndexOf(match) == 0 && strKey.ToUpper().IndexOf("WOW6432NODE") < 0)
                {
                    strKey = match + @"Wow6432Node\" + strKey.Substring(match.Length);
                }
            }
            return strKey;
        }

        /// <summary>
        /// Reads one HKLM value as text, first under the redirected key, then under the key as given.
        /// A missing key or value gives an empty string.
        /// </summary>
        public static string ReadRegistryValue(string strRootKey, string strName)
        {
            string result = "";
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(RegistryRedirectionFor64bitMode(strRootKey), false)
                ?? Registry.LocalMachine.OpenSubKey(strRootKey, false);
            if (rkey != null)
            {
                object o = rkey.GetValue(strName);
                if (o != null)
                {
                    result = o.ToString();
                }
                rkey.Close();
            }
            return result;
        }

        /// <summary>
        /// Writes one HKLM string value under the redirected key, creating the key when missing.
        /// </summary>
        public static void WriteRegistryValue(string strRootKey, string strName, string strValue)
        {
            RegistryKey rkey = Registry.LocalMachine.CreateSubKey(RegistryRedirectionFor64bitMode(strRootKey));
            rkey.SetValue(strName, strValue, RegistryValueKind.String);
            rkey.Close();
        }

        public static string GetOMInstallPath()
        {
            return ReadRegistryValue(OMInstallKey, "Path");
        }

        /// <summary>
        /// The installed Onsite Manager version, or null when none is recorded.
        /// </summary>
        public static Version GetInstalledOMProductVersion()
        {
            Version version;
            return Version.TryParse(ReadRegistryValue(OMInstallKey, "MWProductVersion"), out version) ? version : null;
        }

        public static string GetMachineGuidFromRegistry()
        {
            return ReadRegistryValue(OMInstallKey, "MachineGuid");
        }

        public static string GetCurrentDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// The first IPv4 address of this machine, or an empty string.
        /// </summary>
        public static string GetThisMachineIp()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// True when the connection string's server (without instance name or port) is this machine.
        /// </summary>
        public static bool IsSQLServerLocal(string connectionString, string machineName, string machineIp)
        {
            string server = new SqlConnectionStringBuilder(connectionString).DataSource.Split('\\', ',')[0].Trim();
            if (server.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
            {
                server = server.Substring(4);
            }
            return server == "." || server.Equals("(local)", StringComparison.OrdinalIgnoreCase)
                || server.Equals("localhost", StringComparison.OrdinalIgnoreCase) || server == "127.0.0.1"
                || server.Equals(machineName, StringComparison.OrdinalIgnoreCase) || server == machineIp;
        }

        public static bool IsHostName(string name)
        {
            return Uri.CheckHostName(name) == UriHostNameType.Dns;
        }

        public static bool IsIPAddress(string address)
        {
            IPAddress ip;
            return IPAddress.TryParse(address, out ip);
        }

        /// <summary>
        /// A user principal name: user@suffix.
        /// </summary>
        public static bool IsUPN(string name)
        {
            return Regex.IsMatch(name, @"^[^@\s]+@[^@\s]+$");
        }

        /// <summary>
        /// Bytes as colon-separated hex pairs, e.g. a MAC address 00:1A:2B:3C:4D:5E.
        /// </summary>
        public static string GetHexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace('-', ':');
        }

        public static bool IsDbObjectNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        /// <summary>
        /// A database null gives default(T); any other value is cast to T.
        /// </summary>
        public static T NormalizeDBValue<T>(object value)
        {
            return IsDbObjectNull(value) ? default(T) : (T)value;
        }

        /// <summary>
        /// Decrypts with the machine RSA key; a failure is logged and gives an empty string.
        /// </summary>
        public static string AsymmetricDecryptStringAndLogErrors(string encryptedText)
        {
            try
            {
                return EncryptionUtil.AsymmetricDecryptString(encryptedText, true);
            }
            catch (Exception ex)
            {
                logger.Error("Unable to decrypt the value.", ex);
                return string.Empty;
            }
        }
    }
}
