using System.Data;
using Microsoft.Win32;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Provides WMI and Registry provider to query WMI for information about a device.
    /// </summary>
    public interface IWmiProvider
    {
        /// <summary>
        /// Gets an instance of <see cref="IRegistryProvider"/>.
        /// </summary>
        /// <returns>The available <see cref="IRegistryProvider"/> instance.</returns>
        IRegistryProvider GetRegistryProvider();

        /// <summary>
        /// Executes the specific WMI query and returns the WMI values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="query">The WMI query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing results from the WMI query.
        /// The first <see cref="DataTable"/> contains a row for each WMI object with a column
        /// containing the path to the WMI object.
        /// The remaining <see cref="DataTable"/> instances in the set contain data for each WMI
        /// object in the result.
        /// </returns>
        DataSet ExecuteWmiQuery(string query);

        /// <summary>
        /// Executes the specific WMI query and returns the WMI values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="nameSpace">The namespace to query the data from.</param>
        /// <param name="query">The WMI query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing results from the WMI query.
        /// The first <see cref="DataTable"/> contains a row for each WMI object with a column
        /// containing the path to the WMI object.
        /// The remaining <see cref="DataTable"/> instances in the set contain data for each WMI
        /// object in the result.
        /// </returns>
        DataSet ExecuteWmiQuery(string nameSpace, string query);

        /// <summary>
        /// Retrieves if WMI is available on the device.
        /// </summary>
        /// <returns>True if WMI is available for this device, otherwise false.</returns>
        bool WmiEnabled();

        /// <summary>
        /// Executes the specific WMI query and returns the WMI values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="device">The device to execute the method against.</param>
        /// <param name="wmiQuery">The WMI query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing results from the WMI query.
        /// The first <see cref="DataTable"/> contains a row for each WMI object with a column
        /// containing the path to the WMI object.
        /// The remaining <see cref="DataTable"/> instances in the set contain data for each WMI
        /// object in the result.
        /// </returns>
        [System.Obsolete("Use ExecuteWmiQuery(string)", true)]
        DataSet ExecuteWmiQuery(Device device, string wmiQuery);

        /// <summary>
        /// Executes the specific WMI query and returns the WMI values as a <see cref="DataSet"/>.
        /// </summary>
        /// <param name="device">The device to query the data from.</param>
        /// <param name="wmiNamespace">The namespace to query the data from.</param>
        /// <param name="wmiQuery">The WMI query.</param>
        /// <returns>
        /// The <see cref="DataSet"/> containing results from the WMI query.
        /// The first <see cref="DataTable"/> contains a row for each WMI object with a column
        /// containing the path to the WMI object.
        /// The remaining <see cref="DataTable"/> instances in the set contain data for each WMI
        /// object in the result.
        /// </returns>
        [System.Obsolete("Use ExecuteWmiQuery(string, string)", true)]
        DataSet ExecuteWmiQuery(Device device, string wmiNamespace, string wmiQuery);

        /// <summary>
        /// Retrieves if WMI is available on the device.
        /// </summary>
        /// <param name="device">The device to perform this operation on.</param>
        /// <returns>True if WMI is available for this device, otherwise false.</returns>
        [System.Obsolete("Use WmiEnabled()", true)]
        bool WmiEnabled(Device device);

        /// <summary>
        /// Check whether or not this device is available via WMI and throws a WmiException if not.
        /// </summary>
        /// <param name="device">The device to perform this operation on.</param>
        /// <returns>Returns true is ture, throws an exception otherwise.</returns>
        [System.Obsolete("Use WmiEnabled()", true)]
        bool CheckWmi(Device device);

        /// <summary>
        /// Gets the specified DWORD registry value.
        /// </summary>
        /// <param name="device">The device to get the value from.</param>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="regkeypath">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="regkeyname">The registry key name, e.g. Windows.</param>
        /// <returns>The requested registry value.</returns>
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>
        [System.Obsolete("Use RegistryProvider", true)]
        uint? GetDWORDRegistryValue(Device device, RegistryHive hive, string regkeypath, string regkeyname);

        /// <summary>
        /// Gets the specified SZ (string) registry value.
        /// </summary>
        /// <param name="device">The device to get the value from.</param>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="regkeypath">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="regkeyname">The registry key name, e.g. Windows.</param>
        /// <returns>The requested registry value.</returns>
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>
        [System.Obsolete("Use RegistryProvider", true)]
        string GetSZRegistryValue(Device device, RegistryHive hive, string regkeypath, string regkeyname);

        /// <summary>
        /// Gets the specified raw BINARY registry value.
        /// </summary>
        /// <param name="device">The device to get the value from.</param>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="regkeypath">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="regkeyname">The registry key name, e.g. Windows.</param>
        /// <returns>The requested registry value.</returns>
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>
        [System.Obsolete("Use RegistryProvider", true)]
        byte[] GetBINARYRegistryValue(Device device, RegistryHive hive, string regkeypath, string regkeyname);

        /// <summary>
        /// Retrieves a list of registry keys based on the specified
        /// device, hive and filter criteria.
        /// </summary>
        /// <param name="device">Specifies the device to query the registry on.</param>
        /// <param name="hive">Specifies the registry hive,e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">Specifies the registry path,e.g. SOFTWARE\Microsoft.</param>
        /// <returns>An array of registry key names within this path.</returns>
        [System.Obsolete("Use RegistryProvider", true)]
        string[] EnumRegistryKeys(Device device, RegistryHive hive, string path);

        /// <summary>
        /// Enumerates the registry values in a given hive and registry key.
        /// </summary>
        /// <param name="device">The device to get the value from</param>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE</param>
        /// <param name="path">The registry key path, e.g. SOFTWARE\Microsoft</param>
        /// <returns></returns>
        [System.Obsolete("Use RegistryProvider", true)]
        string[] EnumRegistryValues(Device device, RegistryHive hive, string path);
    }
}
