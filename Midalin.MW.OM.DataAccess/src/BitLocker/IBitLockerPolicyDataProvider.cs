namespace Midalin.MW.OM.DataAccess.BitLocker
{
    using System;
    using System.Data;
    
    /// <summary>
    /// BitLocker policy rows are keyed by device GUID.
    /// </summary>
    public interface IBitLockerPolicyDataProvider
    {
        /// <summary>
        /// Gets all the BitLocker policy settings associated to the managed devices.
        /// </summary>
        DataSet GetBitLockerPolicyDevices();

        /// <summary>
        /// Gets a data reader with specific BitLocker policy settings entry. 
        /// </summary>
        IDataReader GetBitLockerPolicyDevice(Guid deviceGuid);

        /// <summary>
        /// Saves BitLocker policy settings, received by EPO_SynchStorageEncryptionStatus, to the database.
        /// </summary>
        void SaveBitLockerPolicyDevice(Guid deviceGuid);

        /// <summary>
        /// Deletes BitLocker policy settings entry from BitLockerPolicies table for specified device GUID.
        /// </summary>
        void DeleteBitLockerPolicyDevice(Guid deviceGuid);
    }
}
