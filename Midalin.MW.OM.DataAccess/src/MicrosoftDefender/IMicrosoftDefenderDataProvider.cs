namespace Midalin.MW.OM.DataAccess.MicrosoftDefender
{
    using System.Data;

    /// <summary>
    /// Defender settings are kept as target, last-updated and current sets per device.
    /// </summary>
    public interface IMicrosoftDefenderDataProvider
    {
        /// <summary>
        /// gets all devices with it configuration settings
        /// </summary>
        DataSet GetDevicesTargetConfigSettings();

        /// <summary>
        /// gets all devices with it configuration settings
        /// </summary>
        DataSet GetDevicesLastUpdatedConfigSettings();

        /// <summary>
        /// gets the config settings for specific device
        /// </summary>
        IDataReader GetDeviceCurrentConfigSettings(int deviceID);

        /// <summary>
        /// save the last updated configuration settings received by epo_synchdevices job for corresponding deviceID
        /// </summary>
        void SaveDeviceLastUpdatedConfigSettings(int deviceID, bool cloudDeliveredProtection, bool automaticSampleSubmission,
            bool controlledFolderAccess, string protectedFolders, string excludedFiles,
            string excludedFolders, string excludedProcesses, string excludedExtensions,
            int? fullScanScheduleDay, int? fullScanScheduleTime,
            int? quickScanScheduleTime, int? quickScanInterval,
            int? definitionUpdateScheduleDay, int? definitionUpdateScheduleTime,
            int? definitionUpdateInterval);

        /// <summary>
        /// deletes DeviceLastUpdatedConfigSettings entry from MicrosoftDefenderDevices table for corrsponding deviceID 
        /// </summary>
        void DeleteDeviceLastUpdatedConfigSettings(int deviceID);

        /// <summary>
        /// get MW config value from DB for corresponding key name
        /// </summary>
        string GetMwConfigValueFromDB(string keyName);
    }
}
