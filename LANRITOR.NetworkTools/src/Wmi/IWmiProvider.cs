using System;
using System.Collections.Generic;
using System.Data;
using LANRITOR.AssetManagement;
using LANRITOR.Common;
using Microsoft.Win32;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// A WMI provider: opens a session on a host and runs queries, methods, registry access
    /// (StdRegProv) and asset reads through it.
    /// </summary>
    public partial interface IWmiProvider : IProtocolProvider
    {
        bool TestWmiPort(string ipAddress);
        WmiSession Connect(string ipAddress);
        Win32_ComputerSystem GetComputerSystem(WmiSession session);
        NetworkAdapters GetAllNetworkAdapters(WmiSession session);
        DataTable GetNetworkInterfaces(WmiSession session);
        OSType GetOSInformation(WmiSession session, out DateTime? lastBootupTime, out string name, out Version version);
        DataSet ExecuteWmiQuery(WmiSession session, WmiQuery wmiQuery);
        uint? ExecuteWmiMethod(WmiSession session, string wmiNamespace, string wmiClassName, string wmiMethodName);
        DataSet GetTpmAssets(WmiSession session);
        List<CimObject> QueryForCimObjects(WmiSession session, string wmiNamespace, string wmiObject, string wmiQuery = null);
        CimClassMetaData QueryForCimMetaData(WmiSession session, string wmiNamespace, string wmiQuery, bool includeQualifiers = false);
        WmiClassCache GetPerformanceCounterMappingData(WmiSession session);
        float GetPerformanceCounterValue(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName);
        float GetPerformanceCounterValueWithPowerShell(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName);
        WmiPerfFormattedQualifiers GetPerformanceCounterQualifiers(WmiSession session, string wmiPropertyName, string wmiClassName, string wmiInstanceName);
        WmiPerfRawValue GetPerformanceCounterRawValue(WmiSession session, WmiPerfFormattedQualifiers qualifiers, string wmiInstanceName);
        List<string> GetPerformanceCounterInstances(WmiSession session, string wmiClassName);
        List<SoftwareAssetInformation> GetSoftwareAssets(WmiSession session);
        List<SupportAssistantInformation> GetSupportAssistantAssets(WmiSession session);
        LastLoggedOnUser GetLastLoggedOnUser(WmiSession session, OSType osType);
        Dictionary<string, object> GetRegistryValues(WmiSession session, List<string> paths);
        SmBios GetSmBios(WmiSession session);
        ProductKey GetProductKey(WmiSession session);
        uint StartService(WmiSession session, string serviceName);
        bool TerminateProcessByName(WmiSession session, string processName);
        uint ExecuteCommand(WmiSession session, string command);
        uint? GetDWORDRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        ulong? GetQWORDRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        string GetSZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        string GetEXPAND_SZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        string[] GetMULTI_SZRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        byte[] GetBinaryRegistryValue(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        void WriteRegistryValue(WmiSession session, RegistryHive hive, string path, object value, RegistryValueKind kind);
        void CreateRegistryKey(WmiSession session, RegistryHive hive, string path);
        void DeleteRegistryKey(WmiSession session, RegistryHive hive, string path);
        void DeleteRegistryKeyValue(WmiSession session, RegistryHive hive, string path, string value);
        string[] EnumRegistryKeys(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        string[] EnumRegistryValues(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        Dictionary<string, int> EnumRegistryValuesAndTypes(WmiSession session, RegistryHive hive, string path, bool ignoreReturnCode = false);
        Guid GetSusClientID(WmiSession session);
        List<HyperVResult> GetVmHostAndGuests(WmiSession session);
    }

    /// <summary>
    /// The provider that does the WMI work itself, with no pool or time limit around it; the
    /// thread-managed provider asks the repository for this one.
    /// </summary>
    public interface IRawWmiProvider : IWmiProvider
    {
    }
}
