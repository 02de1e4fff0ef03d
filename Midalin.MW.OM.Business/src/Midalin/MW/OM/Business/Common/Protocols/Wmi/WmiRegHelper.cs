using System;
using System.Management;

namespace Midalin.MW.OM.Business.Common.Protocols.Wmi
{
    /// <summary>
    /// The registry of a device through WMI (root\default:StdRegProv). A value that cannot be read
    /// gives UInt32.MaxValue; a write that fails gives false.
    /// </summary>
    public class WmiRegHelper : IDisposable
    {
        public enum RegistryHive : uint
        {
            HKCR = 0x80000000,
            HKCU = 0x80000001,
            HKLM = 0x80000002,
            HKU = 0x80000003,
        }

        private ManagementClass stdRegProv;

        public WmiRegHelper(string ipAddress) : this(ipAddress, null, null)
        {
        }

        public WmiRegHelper(string ipAddress, string userName, string password)
        {
            ConnectionOptions options = new ConnectionOptions();
            if (!string.IsNullOrEmpty(userName))
            {
                options.Username = userName;
                options.Password = password;
            }
            ManagementScope scope = new ManagementScope(string.Format(@"\\{0}\root\default", ipAddress), options);
            scope.Connect();
            stdRegProv = new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
        }

        public uint GetRegDWORD(RegistryHive hive, string keyPath, string valueName)
        {
            ManagementBaseObject result = Invoke("GetDWORDValue", hive, keyPath, valueName, null, null);
            return result == null ? UInt32.MaxValue : Convert.ToUInt32(result["uValue"]);
        }

        public bool SetRegDWORD(RegistryHive hive, string keyPath, string valueName, uint value)
        {
            return Invoke("SetDWORDValue", hive, keyPath, valueName, "uValue", value) != null;
        }

        public bool CreateRegKey(RegistryHive hive, string keyPath)
        {
            return Invoke("CreateKey", hive, keyPath, null, null, null) != null;
        }

        public void Dispose()
        {
            if (stdRegProv != null)
            {
                stdRegProv.Dispose();
                stdRegProv = null;
            }
        }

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
