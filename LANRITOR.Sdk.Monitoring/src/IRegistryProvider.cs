namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Provides methods for working with registry keys on devices.
    /// This provider implementation requires that WMI queries via the 
    /// StdRegProv class be successful on the device in question.
    /// </summary>
    public interface IRegistryProvider
    {
        /// <summary>
        /// Gets the specified DWORD registry value.
        /// </summary>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="key">The registry key name, e.g. Windows.</param>
        /// <returns>
        /// The requested registry value.
        /// </returns>
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>        
        uint? GetDwordRegistryValue(Microsoft.Win32.RegistryHive hive, string path, string key);

        /// <summary>
        /// Gets the specified SZ (string) registry value.
        /// </summary>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="key">The registry key name, e.g. Windows.</param>
        /// <returns>
        /// The requested registry value.
        /// </returns>
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>
        string GetSZRegistryValue(Microsoft.Win32.RegistryHive hive, string path, string key);

        /// <summary>
        /// Gets the specified raw BINARY registry value.
        /// </summary>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <param name="key">The registry key name, e.g. Windows.</param>
        /// <returns>
        /// The requested registry value.
        /// </returns>  
        /// <remarks>
        /// If the requested value is not present, null is returned.
        /// </remarks>
        byte[] GetBinaryRegistryValue(Microsoft.Win32.RegistryHive hive, string path, string key);

        /// <summary>
        /// Retrieves a list of registry keys based on the specified 
        /// hive and filter criteria.
        /// </summary>
        /// <param name="hive">Specifies the registry hive,e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">Specifies the registry path,e.g. SOFTWARE\Microsoft.</param>
        /// <returns>An array of registry key names within this path.</returns>
        string[] EnumRegistryKeys(Microsoft.Win32.RegistryHive hive, string path);

        /// <summary>
        /// Enumerates the registry values in a given hive and registry key.
        /// </summary>
        /// <param name="hive">The registry hive, e.g. HKEY_LOCAL_MACHINE.</param>
        /// <param name="path">The registry key path, e.g. SOFTWARE\Microsoft.</param>
        /// <returns>An array of registry value names.</returns>
        string[] EnumRegistryValues(Microsoft.Win32.RegistryHive hive, string path);
    }
}
