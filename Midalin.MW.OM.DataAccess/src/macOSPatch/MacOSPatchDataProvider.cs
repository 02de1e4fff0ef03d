/*
 * Stores per-device macOS patch flags in MacOSPatch_DeviceConfiguration. Reads return either the
 * whole table as a DataSet or one device's rows as an open reader. Saving goes through an
 * update-then-insert step, and deletion removes every row for the device.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.DataAccess.macOSPatch
{
    public class MacOSPatchDataProvider : IMacOSPatchDataProvider
    {
        public System.Data.DataSet GetDevicesMacOSPatchSettings()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT * FROM [MacOSPatch_DeviceConfiguration]"));
        }

        public System.Data.IDataReader GetDeviceMacOSPatchSettings(int deviceID)
        {
            List<DbParameter> dbParams = new List<DbParameter>()
            {
                new SqlParameter("@deviceID", deviceID)
            };
            // The reader is returned open, and the caller owns and disposes it.
            return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(" SELECT * FROM [MacOSPatch_DeviceConfiguration] WHERE DeviceID = @deviceID", dbParams.ToArray()));
        }

        public void UpsertDeviceMacOSPatchSetting(int deviceID, bool checkForUpdates, bool downloadNewUpdates, bool installMacOSUpdates, bool installSecurityUpdates)
        {
            // One parameter list serves both the UPDATE and the INSERT below, because both
            // statements use the same parameter names.
            var dbParams = new List<DbParameter>()
            {
                new SqlParameter("@deviceID", deviceID),
                new SqlParameter("@checkForUpdates", checkForUpdates),
                new SqlParameter("@downloadNewUpdates", downloadNewUpdates),
                new SqlParameter("@installMacOSUpdates", installMacOSUpdates),
                new SqlParameter("@installSecurityUpdates", installSecurityUpdates)
            };

            int affectedRows = SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"
                UPDATE [MacOSPatch_DeviceConfiguration]
                SET CheckForUpdates = @checkForUpdates,
                    DownloadNewUpdates = @downloadNewUpdates,
                    InstallMacOSUpdates = @installMacOSUpdates,
                    InstallSecurityUpdates = @installSecurityUpdates
                WHERE DeviceID = @deviceID", dbParams.ToArray()));
            // The insert runs only when the UPDATE reports zero affected rows. For example, device
            // 7 with no saved settings gets 0, so a row is inserted; a device already saved gets 1
            // and skips the insert.
            if(affectedRows == 0)
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"
                    INSERT INTO [MacOSPatch_DeviceConfiguration]
                    (DeviceID, CheckForUpdates, DownloadNewUpdates, InstallMacOSUpdates, InstallSecurityUpdates)
                    VALUES (@deviceID, @checkForUpdates, @downloadNewUpdates, @installMacOSUpdates, @installSecurityUpdates)", dbParams.ToArray()));
            }
        }

        public void DeleteDeviceMacOSPatchSettings(int deviceID)
        {
            var dbParams = new List<DbParameter>()
            {
                new SqlParameter("@deviceID", deviceID)
            };
            // Deletes every row for the device; a device with no rows simply deletes zero rows.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM [MacOSPatch_DeviceConfiguration] WHERE [DeviceID] = @deviceID", dbParams.ToArray()));
        }

    }
}
