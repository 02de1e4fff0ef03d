namespace Midalin.MW.OM.DataAccess.BitLocker
{
    using System;
    using System.Collections.Generic;
    using global::IXTADOR.Common.DataContracts;

    /// <summary>
    /// BitLocker settings are stored per device and drive letter; deletion removes all drives of a
    /// device.
    /// </summary>
    public interface IBitLockerSettingsDataProvider
    {
        /// <summary>
        /// Gets all the BitLocker settings associated to specific Managed Devices.
        /// </summary>
        IList<BitLockerSettings> GetBitLockerSettings();

        /// <summary>
        /// Persists new BitLocker settings to database.
        /// </summary>
        void InsertBitLockerSettings(BitLockerSettings bitLockerSettings);

        /// <summary>
        /// Updates BitLocker settings in database.
        /// </summary>
        void UpdateBitLockerSettings(BitLockerSettings bitLockerSettings);

        /// <summary>
        /// Checks whether BitLocker settings are associated to specific Managed Device.
        /// </summary>
        bool ExistsBitLockerSettingsByDevice(Guid deviceGuid, string driveLetter);

        /// <summary>
        /// Deletes BitLocker settings associated to specific Managed Device.
        /// </summary>
        void DeleteBitLockerSettings(Guid deviceGuid);
    }
}
