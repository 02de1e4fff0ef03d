using System;
using System.Linq;
using System.Management;
using System.Net;
using Microsoft.Win32;

namespace MWAutomationRunner
{
    /// <summary>
    /// Registry of a target device. A remote target is reached through WMI (root\default:StdRegProv,
    /// with the given credentials); this machine ("localhost", its name, a loopback address) is read
    /// directly. Like StdRegProv, a missing key or value gives null, 0 or no names, not an exception.
    /// </summary>
    public class WmiRegistry : IDisposable
    {
        public enum RegistryHive : uint
        {
            HKCU = 0x80000001,
            HKLM = 0x80000002,
            HKU = 0x80000003,
        }

        private readonly bool isLocal;
        private ManagementClass stdRegProv;

        public WmiRegistry(string target, string userName, string password)
        {
            IPAddress address;
            isLocal = string.IsNullOrEmpty(target) || target == "."
                || string.Equals(target, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(target, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(target, out address) && IPAddress.IsLoopback(address));
            if (!isLocal)
            {
                ConnectionOptions options = new ConnectionOptions();
                if (!string.IsNullOrEmpty(userName))
                {
                    options.Username = userName;
                    options.Password = password;
                }
                ManagementScope scope = new ManagementScope(string.Format(@"\\{0}\root\default", target), options);
                scope.Connect();
                stdRegProv = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
            }
        }

        public string GetRegSZ(RegistryHive hive, string keyPath, string valueName)
        {
            if (isLocal)
            {
                using (RegistryKey key = OpenLocalKey(hive, keyPath, false))
                {
                    return key == null ? null : key.GetValue(valueName) as string;
                }
            }
            ManagementBaseObject result = Invoke("GetStringValue", hive, keyPath, valueName, null, null);
            return result == null ? null : result["sValue"] as string;
        }

        public uint GetRegDWORD(RegistryHive hive, string keyPath, string valueName)
        {
            if (isLocal)
            {
                using (RegistryKey key = OpenLocalKey(hive, keyPath, false))
                {
                    object value = key == null ? null : key.GetValue(valueName);
                    return value is int ? unchecked((uint)(int)value) : 0;
                }
            }
            ManagementBaseObject result = Invoke("GetDWORDValue", hive, keyPath, valueName, null, null);
            return result == null || result["uValue"] == null ? 0 : (uint)result["uValue"];
        }

        /// <summary>Names of the subkeys of keyPath that contain filter (all of them where filter is empty).</summary>
        public string[] EnumKey(RegistryHive hive, string keyPath, string filter)
        {
            string[] names = null;
            if (isLocal)
            {
                using (RegistryKey key = OpenLocalKey(hive, keyPath, false))
                {
                    names = key == null ? null : key.GetSubKeyNames();
                }
            }
            else
            {
                ManagementBaseObject result = Invoke("EnumKey", hive, keyPath, null, null, null);
                names = result == null ? null : result["sNames"] as string[];
            }
            return (names ?? new string[0]).Where(n => string.IsNullOrEmpty(filter) || n.Contains(filter)).ToArray();
        }

        public bool SetRegSZ(RegistryHive hive, string keyPath, string valueName, string value)
        {
            if (isLocal)
            {
                try
                {
                    using (RegistryKey key = OpenBaseKey(hive).CreateSubKey(keyPath))
                    {
                        key.SetValue(valueName, value, RegistryValueKind.String);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Log("WmiRegistry: SetRegSZ failed: " + e.Message, false);
                    return false;
                }
            }
            return Invoke("SetStringValue", hive, keyPath, valueName, "sValue", value) != null;
        }

        public void Dispose()
        {
            if (stdRegProv != null)
            {
                stdRegProv.Dispose();
                stdRegProv = null;
            }
        }

        // StdRegProv (and so this class) reads the native view, not the 32-bit redirected one.
        private static RegistryKey OpenBaseKey(RegistryHive hive)
        {
            Microsoft.Win32.RegistryHive local = hive == RegistryHive.HKLM ? Microsoft.Win32.RegistryHive.LocalMachine
                : hive == RegistryHive.HKCU ? Microsoft.Win32.RegistryHive.CurrentUser : Microsoft.Win32.RegistryHive.Users;
            return RegistryKey.OpenBaseKey(local, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default);
        }

        private static RegistryKey OpenLocalKey(RegistryHive hive, string keyPath, bool writable)
        {
            try
            {
                RegistryKey baseKey = OpenBaseKey(hive);
                return string.IsNullOrEmpty(keyPath) ? baseKey : baseKey.OpenSubKey(keyPath, writable);
            }
            catch (Exception e)
            {
                Logger.Log("WmiRegistry: cannot open " + hive + @"\" + keyPath + ": " + e.Message, false);
                return null;
            }
        }

        // Calls a StdRegProv method; the out parameters, or null where the method reports a failure.
        private ManagementBaseObject Invoke(string method, RegistryHive hive, string keyPath, string valueName, string dataName, object data)
        {
            ManagementBaseObject inParams = stdRegProv.GetMethodParameters(method);
            inParams["hDefKey"] = (uint)hive;
            inParams["sSubKeyName"] = keyPath;
            if (valueName != null)
                inParams["sValueName"] = valueName;
            if (dataName != null)
                inParams[dataName] = data;
            ManagementBaseObject outParams = stdRegProv.InvokeMethod(method, inParams, null);
            return outParams != null && Convert.ToUInt32(outParams["ReturnValue"]) == 0 ? outParams : null;
        }
    }
}
