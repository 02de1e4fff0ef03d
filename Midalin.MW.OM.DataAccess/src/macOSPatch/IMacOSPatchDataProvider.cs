namespace Midalin.MW.OM.DataAccess.macOSPatch
{
    using System.Data;

    /// <summary>
    /// macOS patch settings are stored one row per device in MacOSDevices.
    /// </summary>
    public interface IMacOSPatchDataProvider
    {
        /// <summary>
        /// gets all devices and its MacOS patch settings from MacOSDevices table
        /// </summary>
        DataSet GetDevicesMacOSPatchSettings();

        /// <summary>
        /// gets the MacOS patch settings for specific device
        /// </summary>
        IDataReader GetDeviceMacOSPatchSettings(int deviceID);

        /// <summary>
        /// update an entry in MacOSDevices table when user update one or more patch setting from UI, conditionally insert an entry if entry not exists in table
        /// </summary>       
        void UpsertDeviceMacOSPatchSetting(int deviceID, bool checkForUpdates, bool downloadNewUpdates, bool installMacOSUpdatges, bool installSecurityUpdates);

        /// <summary>
        /// deletes a device's macOS patch setting from MacOSDevices table
        /// </summary>
        void DeleteDeviceMacOSPatchSettings(int deviceID);
    }
}
