/*
 * Keeps the BitLockerPolicyDevice table, one row per device GUID, through parameterized
 * SqlHelperGeneric calls: delete a device, list every row as a DataSet, read one device through a
 * data reader, and save a device. Saving first reads with GetBitLockerPolicyDevice and issues the
 * INSERT only when that read finds no row, so calling it again for a recorded GUID adds nothing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Midalin.MW.OM.DataAccess.BitLocker
{
    public class BitLockerPolicyDataProvider : IBitLockerPolicyDataProvider
    {
        public void DeleteBitLockerPolicyDevice(Guid deviceGuid)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@deviceGuid", deviceGuid));
            SqlHelperGeneric.ExecuteNonQuery(
                new ParameterizedQuery(
            @"
                DELETE FROM [BitLockerPolicyDevice]
                 WHERE [DeviceGuid] = @deviceGuid
            ", parameters.ToArray()));
        }

        public DataSet GetBitLockerPolicyDevices()
        {
            return SqlHelperGeneric.ExecuteDataSet(
                new ParameterizedQuery(
            @"
                SELECT	*
				FROM	BitLockerPolicyDevice"));
        }

        /// <summary>
        /// Returns an open reader; the caller must dispose it, as SaveBitLockerPolicyDevice does
        /// with a using block.
        /// </summary>
        public IDataReader GetBitLockerPolicyDevice(Guid deviceGuid)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@deviceGuid", deviceGuid));
            return SqlHelperGeneric.ExecuteReader(
                new ParameterizedQuery(
            @"
                SELECT  *
                FROM    BitLockerPolicyDevice 
                WHERE   DeviceGuid = @deviceGuid", parameters.ToArray()));
        }

        public void SaveBitLockerPolicyDevice(Guid deviceGuid)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            using (IDataReader reader = GetBitLockerPolicyDevice(deviceGuid))
            {
                // Any row means the GUID is already recorded; returning here skips the insert, and
                // the using block still disposes the reader.
                if (reader.Read())
                {
                    return; // exists, do nothing
                }
                else
                {
                    string sql =
                @"
                        INSERT INTO BitLockerPolicyDevice (DeviceGuid)
                        VALUES (@deviceGuid)";
                    // The insert runs inside the using block, so the reader from the lookup is
                    // still open while it executes.
                    parameters.Add(new SqlParameter("@deviceGuid", deviceGuid));
                    SqlHelperGeneric.ExecuteNonQuery(
                        new ParameterizedQuery(sql, parameters.ToArray()));

                }
            }
        }
    }
}
