/*
 * Maps rows of the BitLockerSettings table to and from BitLockerSettings objects, encrypting the
 * recovery key on writes and decrypting it on reads through the injected CryptoService. Reads go
 * through the inherited ReadMany, which builds each object with the CreateObject override. Inserts
 * and updates share one parameter builder, so both writes store a ciphertext together with the IV
 * produced for it. Update and existence checks key rows on device GUID plus drive letter, while
 * delete clears every drive letter of a device. Neither write checks for an existing row, so
 * ExistsBitLockerSettingsByDevice is how a caller can choose between insert and update.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System;

using IXTADOR.Common.DataContracts;
using LANRITOR.Security.Cryptography;
using System.Data;

namespace Midalin.MW.OM.DataAccess.BitLocker
{
    /// <summary>
    /// Stores BitLocker settings per device and drive letter, with the recovery key encrypted
    /// symmetrically and its IV kept beside it.
    /// </summary>
    public class BitLockerSettingsDataProvider : GenericDataProvider<BitLockerSettings>, IBitLockerSettingsDataProvider
    {
        /// <summary>
        /// Used by both CreateObject and GetParametersFromBitLockerSettings, so a stored key can
        /// only be decrypted by a service using the same symmetric key it was encrypted with.
        /// </summary>
        private readonly CryptoService cryptoService;

        public BitLockerSettingsDataProvider(CryptoService cryptoService)
        {
            this.cryptoService = cryptoService;
        }

        public IList<BitLockerSettings> GetBitLockerSettings()
        {
            string sql = @"
                SELECT		DeviceGuid,
                            IsEnabled,
                            RecoveryKey,
                            EncryptUsedOnly,
                            GenerateKey,
                            DriveLetter,
                            SiteName,
                            DeviceName,
                            Modified,
                            IVector,
                            NeedsUpdate
                            FROM BitLockerSettings";

            // No filter is applied, so every device and drive letter row is returned, each
            // decrypted as it is read.
            return ReadMany(CommandType.Text, sql);
        }

        protected override BitLockerSettings CreateObject(IDataReader dataReader)
        {
            BitLockerSettings bitLockerSettings = new BitLockerSettings();

            // Each column is read with a direct cast, so a NULL in any column arrives as DBNull
            // and throws InvalidCastException; every column read here must be non-null.
            bitLockerSettings.DeviceGuid = (Guid)dataReader["DeviceGuid"];
            bitLockerSettings.IsEnabled = (bool)dataReader["IsEnabled"];

            bitLockerSettings.RecoveryKey = (string)dataReader["RecoveryKey"];
            // An empty key is stored unencrypted, so it is only decrypted when present. IVector
            // must be non-null for each row, or the cast throws.
            if (!String.IsNullOrEmpty(bitLockerSettings.RecoveryKey))
                bitLockerSettings.RecoveryKey = this.cryptoService.SymmetricDecrypt(bitLockerSettings.RecoveryKey, (string)dataReader["IVector"]);
            
            bitLockerSettings.EncryptUsedOnly = (bool)dataReader["EncryptUsedOnly"];
            bitLockerSettings.NeedsUpdate = (bool)dataReader["NeedsUpdate"];
            bitLockerSettings.GenerateKey = (bool)dataReader["GenerateKey"];
            bitLockerSettings.DriveLetter = (string)dataReader["DriveLetter"];
            bitLockerSettings.SiteName = (string)dataReader["SiteName"];
            bitLockerSettings.DeviceName = (string)dataReader["DeviceName"];
            bitLockerSettings.Modified = (DateTime)dataReader["Modified"];

            return bitLockerSettings;
        }

        private DbParameter[] GetParametersFromBitLockerSettings(BitLockerSettings bitLockerSettings)
        {
            string key = bitLockerSettings.RecoveryKey;
            // An empty IV is stored together with an empty key, so both columns stay consistent
            // for reads.
            string iVector = String.Empty;
            if (!String.IsNullOrEmpty(key))
                key = this.cryptoService.SymmetricEncrypt(key, out iVector);

            // The update writes DriveLetter back while matching on it case-insensitively, so
            // updating an existing "C" row with "c" matches that row and stores "c".
            return new SqlParameter[] {
                new SqlParameter("DeviceGuid", bitLockerSettings.DeviceGuid),
                new SqlParameter("RecoveryKey", key),
                new SqlParameter("IsEnabled", bitLockerSettings.IsEnabled),
                new SqlParameter("EncryptUsedOnly", bitLockerSettings.EncryptUsedOnly),
                new SqlParameter("GenerateKey", bitLockerSettings.GenerateKey),
                new SqlParameter("DriveLetter", bitLockerSettings.DriveLetter),
                new SqlParameter("SiteName", bitLockerSettings.SiteName),
                new SqlParameter("DeviceName", bitLockerSettings.DeviceName),
                new SqlParameter("Modified", bitLockerSettings.Modified),
                new SqlParameter("IVector", iVector),
                new SqlParameter("NeedsUpdate", bitLockerSettings.NeedsUpdate)
            };
        }

        const string insertSql = @"INSERT INTO [BitLockerSettings]
                    ([DeviceGuid], [RecoveryKey], [IsEnabled], [EncryptUsedOnly], [GenerateKey], [DriveLetter], [SiteName], [DeviceName], [Modified], [IVector], [NeedsUpdate])
                    VALUES
                    (@DeviceGuid, @RecoveryKey, @IsEnabled, @EncryptUsedOnly, @GenerateKey, @DriveLetter, @SiteName, @DeviceName, @Modified, @IVector, @NeedsUpdate)";

        public void InsertBitLockerSettings(BitLockerSettings bitLockerSettings)
        {
            // A second insert for the same device and drive letter is not prevented here.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(insertSql, GetParametersFromBitLockerSettings(bitLockerSettings)));
        }

        /// <summary>
        /// Rows are matched on device and drive letter without regard to case, so "c" and "C" refer
        /// to the same row.
        /// </summary>
        const string updateSql = @"UPDATE [BitLockerSettings]
                    SET [RecoveryKey] = @RecoveryKey, [IsEnabled] = @IsEnabled, [EncryptUsedOnly] = @EncryptUsedOnly, [GenerateKey] = @GenerateKey, [DriveLetter] = @DriveLetter, [SiteName] = @SiteName, [DeviceName] = @DeviceName, [Modified] = @Modified, [IVector] = @IVector, [NeedsUpdate] = @NeedsUpdate
                    WHERE [DeviceGuid] = @DeviceGuid AND UPPER([DriveLetter]) = UPPER(@DriveLetter)";

        public void UpdateBitLockerSettings(BitLockerSettings bitLockerSettings)
        {
            // The affected row count is discarded, so updating a device and drive letter that has
            // no row does nothing and raises no error.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(updateSql, GetParametersFromBitLockerSettings(bitLockerSettings)));
        }

        const string existsQuery = "SELECT COUNT(*) FROM [BitLockerSettings] WHERE [DeviceGuid] = @DeviceGuid AND UPPER([DriveLetter]) = UPPER(@DriveLetter)";

        public bool ExistsBitLockerSettingsByDevice(Guid deviceGuid, string driveLetter)
        {
            var parameters = new DbParameter[] {
                new SqlParameter("DeviceGuid", deviceGuid),
                new SqlParameter("DriveLetter", driveLetter)
            };

            // COUNT(*) comes back as a boxed int, so the unboxing cast holds; the result is true
            // for one or more matching rows, including duplicates left by repeated inserts.
            return (int)SqlHelperGeneric.ExecuteScalar(
                new ParameterizedQuery(existsQuery, parameters)) > 0;
        }

        /// <summary>
        /// Removes the settings for every drive letter of the device.
        /// </summary>
        const string deleteQuery = "DELETE FROM [BitLockerSettings] WHERE [DeviceGuid] = @DeviceGuid";

        /// <summary>
        /// The affected row count is ignored, so deleting a device with no rows is not an error.
        /// </summary>
        public void DeleteBitLockerSettings(Guid deviceGuid)
        {
            var parameters = new DbParameter[] {
                new SqlParameter("DeviceGuid", deviceGuid)
            };

            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(deleteQuery, parameters));
        }
    }
}
