/*
 * Loads every row of Asset_Win32_EncryptableVolume as EncryptableVolumeAsset objects.
 * GetEncryptableVolumeAssets hands the SQL to the base class's ReadMany, and the CreateObject
 * override maps one reader row to one asset.
 */
using System;
using System.Collections.Generic;
using System.Data;

using IXTADOR.Common.DataContracts;

namespace Midalin.MW.OM.DataAccess.BitLocker
{
    public class EncryptableVolumeDataProvider : GenericDataProvider<EncryptableVolumeAsset>, IEncryptableVolumeDataProvider
    {
        public IList<EncryptableVolumeAsset> GetEncryptableVolumeAssets()
        {
            // The volume GUID column is aliased to AssetGuid because CreateObject reads it by that
            // name; with no WHERE clause, volumes of all devices come back.
            string sql = @"
                SELECT		Win32_EncryptableVolumeGuid AS AssetGuid,
			                DeviceGuid,
                            DriveLetter,
                            ProtectionStatus,
                            ConversionStatus
                            FROM Asset_Win32_EncryptableVolume";

            return ReadMany(CommandType.Text, sql);
        }

        protected override EncryptableVolumeAsset CreateObject(IDataReader dataReader)
        {
            EncryptableVolumeAsset encryptableVolumeAsset = new EncryptableVolumeAsset();

            // Direct casts require every column to be non-null and of matching type; a DBNull
            // DriveLetter or status throws InvalidCastException.
            encryptableVolumeAsset.DeviceGuid = (Guid)dataReader["DeviceGuid"];
            encryptableVolumeAsset.AssetGuid = (Guid)dataReader["AssetGuid"];
            encryptableVolumeAsset.DriveLetter = (string)dataReader["DriveLetter"];
            encryptableVolumeAsset.ProtectionStatus = (int)dataReader["ProtectionStatus"];
            encryptableVolumeAsset.ConversionStatus = (int)dataReader["ConversionStatus"];

            return encryptableVolumeAsset;
        }
    }
}
