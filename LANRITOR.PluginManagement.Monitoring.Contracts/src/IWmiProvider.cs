/*
 * Gives Windows data access per device GUID. It can read registry DWORD, string and binary values,
 * and list the subkeys and value names under a hive and path. It also runs WMI queries whose
 * results come back wrapped in MwDataSet.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Microsoft.Win32;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public interface IWmiProvider : IContract
    {
        /// <summary>
        /// The nullable return lets a DWORD read report that there is no value instead of returning
        /// a number.
        /// </summary>
        uint? GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);
        string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);
        byte[] GetBINARYRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);
        string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string path);
        string[] EnumRegistryValues(Guid deviceGuid, RegistryHive hive, string path);

        MwDataSet ExecuteWmiQuery(Guid deviceGuid, String wmiQuery);
        /// <summary>
        /// This overload names the WMI namespace explicitly, while the two-argument form leaves
        /// that choice to the implementation.
        /// </summary>
        MwDataSet ExecuteWmiQuery(Guid deviceGuid, String wmiNamespace, String wmiQuery);

        Boolean IsWmiEnabled(Guid deviceGuid);
        Boolean CheckWmi(Guid deviceGuid);        
    }
}
