using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Registry access through StdRegProv. For the Get*Value methods the path ends in the value
    /// name (KEY\SUBKEY\VALUE); a non-zero return code throws WmiException unless
    /// ignoreReturnCode is set, when the value is null.
    /// </summary>
    public partial class DefaultWmiProvider
    {
        private static ManagementBaseObject InvokeStdRegProv(WmiSession session, string method, RegistryHive hive, string key, string valueName,
            bool ignoreReturnCode, params KeyValuePair<string, object>[] parameters)
        {
            using (ManagementClass mc = new ManagementClass(Scope(session, @"root\default"), new ManagementPath("StdRegProv"), null))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters(method);
                inParams["hDefKey"] = unchecked((uint)(int)hive);
                inParams["sSubKeyName"] = key;
                if (valueName != null)
                    inParams["sValueName"] = valueName;
                foreach (KeyValuePair<string, object> parameter in parameters)
                    inParams[parameter.Key] = parameter.Value;
                ManagementBaseObject outParams = mc.InvokeMethod(method, inParams, GlobalInvokeMethodOptions);
                uint returnValue = Convert.ToUInt32(outParams["ReturnValue"]);
                if (returnValue == 0)
                    return outParams;
                outParams.Dispose();
                if (ignoreReturnCode)
                    return null;
                throw new WmiException(session, "StdRegProv." + method + " on " + hive + "\\" + key + (valueName == null ? "" : "\\" + valueName) + " returned " + returnValue);
            }
        }

        private static object GetValue(WmiSession session, string method, string outName, RegistryHive hive, string path, bool ignoreReturnCode)
        {
            int split = path.LastIndexOf('\\');
            string key = split < 0 ? "" : path.Substring(0, split);
            using (ManagementBaseObject outParams = InvokeStdRegProv(session, method, hive, key, path.Substring(split + 1), ignoreReturnCode))
            {
                return outParams == null ? null : outParams[outName];
            }
        }

        public uint? GetDWORDRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            object value = GetValue(session, "GetDWORDValue", "uValue", hive, path, ignoreReturnCode);
            return value == null ? (uint?)null : Convert.ToUInt32(value);
        }

        public ulong? GetQWORDRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            object value = GetValue(session, "GetQWORDValue", "uValue", hive, path, ignoreReturnCode);
            return value == null ? (ulong?)null : Convert.ToUInt64(value);
        }

        public string GetSZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            return (string)GetValue(session, "GetStringValue", "sValue", hive, path, ignoreReturnCode);
        }

        public string GetEXPAND_SZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            return (string)GetValue(session, "GetExpandedStringValue", "sValue", hive, path, ignoreReturnCode);
        }

        public string[] GetMULTI_SZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            return (string[])GetValue(session, "GetMultiStringValue", "sValue", hive, path, ignoreReturnCode);
        }

        public byte[] GetBinaryRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            return (byte[])GetValue(session, "GetBinaryValue", "uValue", hive, path, ignoreReturnCode);
        }

        public void WriteRegistryValue(WmiSession session, RegistryHive hive, string path, object value, RegistryValueKind kind)
        {
            string method;
            string parameter = "uValue";
            switch (kind)
            {
                case RegistryValueKind.String: method = "SetStringValue"; parameter = "sValue"; break;
                case RegistryValueKind.ExpandString: method = "SetExpandedStringValue"; parameter = "sValue"; break;
                case RegistryValueKind.MultiString: method = "SetMultiStringValue"; parameter = "sValue"; break;
                case RegistryValueKind.Binary: method = "SetBinaryValue"; break;
                case RegistryValueKind.DWord: method = "SetDWORDValue"; value = Convert.ToUInt32(value); break;
                case RegistryValueKind.QWord: method = "SetQWORDValue"; value = Convert.ToUInt64(value); break;
                default: throw new ArgumentException("Registry value kind " + kind + " cannot be written", "kind");
            }
            int split = path.LastIndexOf('\\');
            using (InvokeStdRegProv(session, method, hive, split < 0 ? "" : path.Substring(0, split), path.Substring(split + 1), false,
                new KeyValuePair<string, object>(parameter, value)))
            {
            }
        }

        public void CreateRegistryKey(WmiSession session, RegistryHive hive, string path)
        {
            using (InvokeStdRegProv(session, "CreateKey", hive, path, null, false)) { }
        }

        /// <summary>Deletes the key with its subkeys (StdRegProv deletes only keys without subkeys).</summary>
        public void DeleteRegistryKey(WmiSession session, RegistryHive hive, string path)
        {
            foreach (string subKey in EnumRegistryKeys(session, hive, path, true) ?? new string[0])
                DeleteRegistryKey(session, hive, path + "\\" + subKey);
            using (InvokeStdRegProv(session, "DeleteKey", hive, path, null, false)) { }
        }

        public void DeleteRegistryKeyValue(WmiSession session, RegistryHive hive, string path, string value)
        {
            using (InvokeStdRegProv(session, "DeleteValue", hive, path, value, false)) { }
        }

        public string[] EnumRegistryKeys(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            using (ManagementBaseObject outParams = InvokeStdRegProv(session, "EnumKey", hive, path, null, ignoreReturnCode))
            {
                return outParams == null ? null : (string[])outParams["sNames"] ?? new string[0];
            }
        }

        public string[] EnumRegistryValues(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            using (ManagementBaseObject outParams = InvokeStdRegProv(session, "EnumValues", hive, path, null, ignoreReturnCode))
            {
                return outParams == null ? null : (string[])outParams["sNames"] ?? new string[0];
            }
        }

        /// <summary>Value names with their StdRegProv type codes (1 SZ, 2 EXPAND_SZ, 3 BINARY, 4 DWORD, 7 MULTI_SZ, 11 QWORD).</summary>
        public Dictionary<string, int> EnumRegistryValuesAndTypes(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false)
        {
            using (ManagementBaseObject outParams = InvokeStdRegProv(session, "EnumValues", hive, path, null, ignoreReturnCode))
            {
                if (outParams == null)
                    return null;
                Dictionary<string, int> values = new Dictionary<string, int>();
                string[] names = (string[])outParams["sNames"] ?? new string[0];
                int[] types = (int[])outParams["Types"] ?? new int[0];
                for (int i = 0; i < names.Length && i < types.Length; i++)
                    values[names[i]] = types[i];
                return values;
            }
        }
    }
}
