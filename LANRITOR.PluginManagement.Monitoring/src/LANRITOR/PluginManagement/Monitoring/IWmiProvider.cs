using System;
using Microsoft.Win32;

namespace AddInView
{
    /// <summary>
    /// An interface to Windows Management Instrumentation.
    /// </summary>
    public interface IWmiProvider
    {
        ///<summary>
        /// Retreives a unsigned integer for a registry key.
        ///</summary>
        ///<param name="deviceGuid"> The target device's unique ID. </param>
        ///<param name="hive"> Specifies which registry hive to use for the request</param>
        ///<param name="regkeypath"> Specifies the key path to query </param>
        ///<param name="regkeyname"> Specifies the key name to query </param>
        ///<returns> The unsigned integer value of the registry key</returns>
        uint GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, String regkeypath, String regkeyname);

        ///<summary>
        /// Retreives a string for a registry key.
        ///</summary>
        ///<param name="deviceGuid">The target device's unique ID.</param>
        ///<param name="hive"> Specifies which registry hive to use for the request</param>
        ///<param name="regkeypath"> Specifies the key path to query </param>
        ///<param name="regkeyname"> Specifies the key name to query </param>
        ///<returns> The string value of the registry key</returns>
        string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, String regkeypath, String regkeyname);

        ///<summary>
        /// Returns list of subkey names as strings for a given registry key path.
        ///</summary>
        ///<param name="deviceGuid">The target device's unique ID.</param>
        ///<param name="hive"> Specifies which registry hive to use for the request</param>
        ///<param name="path"> Specifies the key path to enumerate </param>
        string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, String path);

        /// <summary>
        /// Execute a WMI query against a device.
        /// </summary>
        ///<param name="deviceGuid">The target device's unique ID.</param>
        ///<param name="wmiQuery">a WMI query.</param>
        AddInView.LANRITORDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiQuery);
    }
}
