/*
 * Stores and reads per-device S1 deployment records in one SQL table, using the constant
 * parameterized statements below. The write methods build SqlParameter arrays and run them through
 * SqlHelperGeneric.ExecuteNonQuery, and the existence check uses ExecuteScalar on a row count. The
 * status query goes through the base class's ReadMany, and CreateObject is this class's mapping
 * from a row back to an S1DeploymentOm. Both enums are written as int values and cast back from
 * the columns when read. The class holds no state beyond the SQL constants.
 */
using Midalin.MW.OM.DataAccess;
using IXTADOR.Common.Common;
using IXTADOR.Common.DataContracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Midalin.MW.OM.DataAccess.S1
{
    /// <summary>
    /// Keeps the deployment state per device in S1Deployment, keyed by DeviceGuid. Callers pick
    /// insert or update, for example by checking ExistsS1DeploymentByDevice first.
    /// </summary>
    public class SentinelOneDataProvider : GenericDataProvider<S1DeploymentOm>, ISentinelOneDataProvider
    {
        private const string insertSql =
                @"INSERT INTO [S1Deployment]
                                                   ([DeviceGuid]
                                                   ,[RegistrationToken]
                                                   ,[DeploymentStatus]
                                                   ,[DeploymentStatusReasonCode])
                                           VALUES
                                                   (@DeviceGuid
                                                   ,@RegistrationToken
                                                   ,@DeploymentStatus
                                                   ,@DeploymentStatusReasonCode)";
        /// <summary>
        /// All three non-key columns are overwritten together, so a caller changing only the status
        /// must still pass the current token and reason code or those columns are replaced with
        /// whatever the object holds.
        /// </summary>
        private const string updateSql =
                @"UPDATE [S1Deployment]
                                           SET [RegistrationToken] = @RegistrationToken
                                              ,[DeploymentStatus] = @DeploymentStatus
                                              ,[DeploymentStatusReasonCode] = @DeploymentStatusReasonCode
                                           WHERE [DeviceGuid] = @DeviceGuid";

        /// <summary>
        /// Removes every row matching the device; an unknown device simply affects no rows.
        /// </summary>
        private const string deleteSql =
            @"DELETE FROM [S1Deployment] WHERE [DeviceGuid] = @DeviceGuid";
        private const string existsQuery = @"SELECT COUNT(*) FROM [S1Deployment] WHERE [DeviceGuid] = @DeviceGuid";
        /// <summary>
        /// The column names listed here must match the names CreateObject reads; dropping one makes
        /// the mapping fail, and a column added here is ignored unless CreateObject reads it too.
        /// </summary>
        private const string deploymentsByStatusQuery =
                @"SELECT [DeviceGuid], [RegistrationToken], [DeploymentStatus], [DeploymentStatusReasonCode] FROM [S1Deployment] WHERE [DeploymentStatus] = @DeploymentStatus";

        /// <summary>
        /// Writes all four fields as a new row; no existence check is made here.
        /// </summary>
        public void InsertS1Deployment(S1DeploymentOm s1Deployment)
        {
            // Parameter names are given without '@'. SqlClient still binds them to @DeviceGuid and
            // the other placeholders in the SQL.
            var dbParams = new DbParameter[] {
                new SqlParameter("DeviceGuid", s1Deployment.DeviceGuid),
                new SqlParameter("RegistrationToken", s1Deployment.RegistrationToken),
                new SqlParameter("DeploymentStatus", (int)s1Deployment.DeploymentStatus),
                new SqlParameter("DeploymentStatusReasonCode", (int)s1Deployment.DeploymentStatusReasonCode),
            };
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(insertSql, dbParams));
        }

        public void UpdateS1Deployment(S1DeploymentOm s1Deployment)
        {
            // Same parameter set as the insert; the key parameter selects the row in the WHERE
            // clause rather than being changed.
            var dbParams = new DbParameter[] {
                new SqlParameter("DeviceGuid", s1Deployment.DeviceGuid),
                new SqlParameter("RegistrationToken", s1Deployment.RegistrationToken),
                new SqlParameter("DeploymentStatus", (int)s1Deployment.DeploymentStatus),
                new SqlParameter("DeploymentStatusReasonCode", (int)s1Deployment.DeploymentStatusReasonCode),
            };
            // If no row exists for the device, the update affects nothing and the change is
            // silently lost.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(updateSql, dbParams));
        }

        public void DeleteS1Deployment(Guid deviceGuid)
        {
            var dbParams = new DbParameter[] {
                new SqlParameter("DeviceGuid", deviceGuid),
            };
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(deleteSql, dbParams));
        }

        public bool ExistsS1DeploymentByDevice(Guid deviceGuid)
        {
            var dbParams = new DbParameter[] {
                new SqlParameter("DeviceGuid", deviceGuid),
            };
            // COUNT(*) returns an int, so the cast holds. Any count above zero, including
            // duplicates, means the deployment exists.
            return ((int)(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(existsQuery, dbParams))) > 0);
        }

        /// <summary>
        /// The status is passed as a parameter, so this returns rows for any status, not only
        /// pending installs.
        /// </summary>
        public List<S1DeploymentOm> GetDeploymentsByStatus(S1DeploymentStatus status)
        {
            // The enum is cast to int exactly as the writes do, so a status whose underlying value
            // is 2 matches rows storing 2.
            var dbParams = new DbParameter[] {
                new SqlParameter("DeploymentStatus", (int)status),
            };
            return ReadMany(CommandType.Text, deploymentsByStatusQuery, dbParams);
        }
        /// <summary>
        /// Reads one row; casts throw if the stored types differ from the target types.
        /// </summary>
        protected override S1DeploymentOm CreateObject(IDataReader dataReader)
        {
            return new S1DeploymentOm
            {
                DeviceGuid = (Guid)dataReader["DeviceGuid"],
                RegistrationToken = dataReader["RegistrationToken"].ToString(),
                DeploymentStatus = (S1DeploymentStatus)dataReader["DeploymentStatus"],
                DeploymentStatusReasonCode = (S1DeploymentReasonCode)dataReader["DeploymentStatusReasonCode"]
            };
        }
    }
}
