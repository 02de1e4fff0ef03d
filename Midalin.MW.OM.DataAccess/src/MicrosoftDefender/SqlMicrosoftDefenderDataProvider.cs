/*
 * Stores and reads per-device Microsoft Defender settings in two tables:
 * MicrosoftDefender_DeviceTargetConfigs is only read here, while
 * MicrosoftDefender_DeviceUpdatedConfigs is read, written and deleted. Writes enter through
 * SaveDeviceLastUpdatedConfigSettings. It first checks for an existing row with
 * GetDeviceCurrentConfigSettings, then passes every value to the private update method if a row is
 * found, or to the private insert method if not. Both write methods turn null arguments into typed
 * SQL nulls and stamp LastUpdateTime from the local clock. Every statement runs through
 * SqlHelperGeneric with named parameters rather than with values pasted into the SQL text.
 */
using Midalin.MW.OM.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace Midalin.MW.OM.DataAccess.MicrosoftDefender
{
    /// <summary>
    /// Holds no fields, so each call builds its own parameter list and no state carries over
    /// between calls.
    /// </summary>
    public class SqlMicrosoftDefenderDataProvider : IMicrosoftDefenderDataProvider
    {
        /// <summary>
        /// Returns every column and every row of the target table in one DataSet with no filter by
        /// device, so the caller picks out the rows it needs.
        /// </summary>
        public DataSet GetDevicesTargetConfigSettings()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(@"
                SELECT	*
				FROM	MicrosoftDefender_DeviceTargetConfigs"));
        }

        /// <summary>
        /// Loads the whole last-updated table into a DataSet, including the rows written by the
        /// insert and update methods below.
        /// </summary>
        public DataSet GetDevicesLastUpdatedConfigSettings()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(@"
                SELECT	*
				FROM	MicrosoftDefender_DeviceUpdatedConfigs"));
        }

        /// <summary>
        /// Selects only CloudDeliveredProtection because SaveDeviceLastUpdatedConfigSettings uses
        /// this reader just to test whether a row exists. The reader is returned open, and the
        /// caller owns and disposes it, as that method does with using.
        /// </summary>
        public IDataReader GetDeviceCurrentConfigSettings(int deviceID)
        {
            var dbParams = new List<DbParameter>();
            dbParams.Add(new SqlParameter("@deviceID", deviceID));
            return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(@"
                SELECT  CloudDeliveredProtection
                FROM    MicrosoftDefender_DeviceUpdatedConfigs 
                WHERE   DeviceID = @deviceID", dbParams.ToArray()));
        }

        public void SaveDeviceLastUpdatedConfigSettings(int deviceID, bool cloudDeliveredProtection, bool automaticSampleSubmission, bool controlledFolderAccess
            , string protectedFolders, string excludedFiles, string excludedFolders, string excludedProcesses, string excludedExtensions
            , int? fullScanScheduleDay, int? fullScanScheduleTime, int? quickScanScheduleTime, int? quickScanInterval
            , int? definitionUpdateScheduleDay, int? definitionUpdateScheduleTime, int? definitionUpdateInterval
            )
        {
            // The reader stays open inside this using block while the insert or update runs, and
            // is closed only after the write returns.
            using (IDataReader reader = GetDeviceCurrentConfigSettings(deviceID))
            {
                // Read returns true when at least one row matches the device ID. For example, if
                // device 42 already has a saved row, this call updates it; on the first save for
                // device 42, control falls to the insert branch.
                if (reader.Read())
                {
                    UpdateDeviceUpdatedConfigSettings(deviceID, cloudDeliveredProtection, automaticSampleSubmission, controlledFolderAccess
                        , protectedFolders, excludedFiles, excludedFolders, excludedProcesses, excludedExtensions
                        , fullScanScheduleDay, fullScanScheduleTime, quickScanScheduleTime, quickScanInterval
                        , definitionUpdateScheduleDay, definitionUpdateScheduleTime, definitionUpdateInterval
                        );
                }
                else
                {
                    // No row exists for the device yet, so a new one is created from the same
                    // sixteen arguments plus a timestamp.
                    InsertDeviceUpdatedConfigSettings(deviceID, cloudDeliveredProtection, automaticSampleSubmission, controlledFolderAccess
                        , protectedFolders, excludedFiles, excludedFolders, excludedProcesses, excludedExtensions
                        , fullScanScheduleDay, fullScanScheduleTime, quickScanScheduleTime, quickScanInterval
                        , definitionUpdateScheduleDay, definitionUpdateScheduleTime, definitionUpdateInterval
                        );
                }
            }
        }

        /// <summary>
        /// Removes the device's row from the last-updated table only, leaving the target table
        /// alone. A device with no row simply deletes zero rows.
        /// </summary>
        public void DeleteDeviceLastUpdatedConfigSettings(int deviceID)
        {
            var dbParams = new List<DbParameter>();
            dbParams.Add(new SqlParameter("@deviceID", deviceID));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"
                DELETE FROM [MicrosoftDefender_DeviceUpdatedConfigs]
                 WHERE [DeviceID] = @deviceID
            ", dbParams.ToArray()));
        }

        /// <summary>
        /// Builds one parameter per column in the same order as the INSERT column list, then writes
        /// a new row. It is called only from SaveDeviceLastUpdatedConfigSettings, after the
        /// existence check found nothing for the device.
        /// </summary>
        private void InsertDeviceUpdatedConfigSettings(int deviceID, bool cloudDeliveredProtection, bool automaticSampleSubmission, bool controlledFolderAccess
            , string protectedFolders, string excludedFiles, string excludedFolders, string excludedProcesses, string excludedExtensions
            , int? fullScanScheduleDay, int? fullScanScheduleTime, int? quickScanScheduleTime, int? quickScanInterval
            , int? definitionUpdateScheduleDay, int? definitionUpdateScheduleTime, int? definitionUpdateInterval
            )
        {
            var dbParams = new List<DbParameter>();
            dbParams.Add(new SqlParameter("@deviceID", deviceID));
            dbParams.Add(new SqlParameter("@cloudDeliveredProtection", cloudDeliveredProtection));
            dbParams.Add(new SqlParameter("@automaticSampleSubmission", automaticSampleSubmission));
            dbParams.Add(new SqlParameter("@controlledFolderAccess", controlledFolderAccess));
            // A null string is sent as SqlString.Null, so the column is stored as database NULL; a
            // non-null string is stored as given.
            dbParams.Add(new SqlParameter("@protectedFolders", protectedFolders != null ? new SqlString(protectedFolders) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedFiles", excludedFiles != null ? new SqlString(excludedFiles) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedFolders", excludedFolders != null ? new SqlString(excludedFolders) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedProcesses", excludedProcesses != null ? new SqlString(excludedProcesses) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedExtensions", excludedExtensions != null ? new SqlString(excludedExtensions) : SqlString.Null));
            // Nullable ints follow the same rule. A fullScanScheduleDay of null becomes
            // SqlInt32.Null, while a value such as 3 is unwrapped by the cast and sent as SqlInt32
            // 3.
            dbParams.Add(new SqlParameter("@fullScanScheduleDay", fullScanScheduleDay != null ? new SqlInt32((int)fullScanScheduleDay) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@fullScanScheduleTime", fullScanScheduleTime != null ? new SqlInt32((int)fullScanScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@quickScanScheduleTime", quickScanScheduleTime != null ? new SqlInt32((int)quickScanScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@quickScanInterval", quickScanInterval != null ? new SqlInt32((int)quickScanInterval) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateScheduleDay", definitionUpdateScheduleDay != null ? new SqlInt32((int)definitionUpdateScheduleDay) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateScheduleTime", definitionUpdateScheduleTime != null ? new SqlInt32((int)definitionUpdateScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateInterval", definitionUpdateInterval != null ? new SqlInt32((int)definitionUpdateInterval) : SqlInt32.Null));
            // LastUpdateTime comes from the application's local clock (DateTime.Now) at the moment
            // the parameters are built, not from the database clock.
            dbParams.Add(new SqlParameter("@lastUpdateTime", DateTime.Now));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"
                INSERT INTO [MicrosoftDefender_DeviceUpdatedConfigs]
                           ([DeviceID]
                           ,[CloudDeliveredProtection]
                           ,[AutomaticSampleSubmission]
	                       ,[ControlledFolderAccess]
	                       ,[ProtectedFolders]
	                       ,[ExcludedFiles]
	                       ,[ExcludedFolders]
	                       ,[ExcludedProcesses]
	                       ,[ExcludedExtensions]
                           ,[FullScanScheduleDay]
                           ,[FullScanScheduleTime]
                           ,[QuickScanScheduleTime]
                           ,[QuickScanInterval]
                           ,[DefinitionUpdateScheduleDay]
                           ,[DefinitionUpdateScheduleTime]
                           ,[DefinitionUpdateInterval]
                           ,[LastUpdateTime]
                           )
                     VALUES
                           (@deviceID
                           ,@cloudDeliveredProtection
                           ,@automaticSampleSubmission
                           ,@controlledFolderAccess
                           ,@protectedFolders
                           ,@excludedFiles
                           ,@excludedFolders
                           ,@excludedProcesses
                           ,@excludedExtensions
                           ,@fullScanScheduleDay
                           ,@fullScanScheduleTime
                           ,@quickScanScheduleTime
                           ,@quickScanInterval
                           ,@definitionUpdateScheduleDay
                           ,@definitionUpdateScheduleTime
                           ,@definitionUpdateInterval
                           ,@lastUpdateTime)
            ", dbParams.ToArray()));
        }

        /// <summary>
        /// Overwrites every column of the device's row, so a null argument clears the stored value
        /// instead of leaving it as it was. For instance, passing excludedFiles as null after a
        /// save that had a file list sets ExcludedFiles to NULL.
        /// </summary>
        private void UpdateDeviceUpdatedConfigSettings(int deviceID, bool cloudDeliveredProtection, bool automaticSampleSubmission, bool controlledFolderAccess
            , string protectedFolders, string excludedFiles, string excludedFolders, string excludedProcesses, string excludedExtensions
            , int? fullScanScheduleDay, int? fullScanScheduleTime, int? quickScanScheduleTime, int? quickScanInterval
            , int? definitionUpdateScheduleDay, int? definitionUpdateScheduleTime, int? definitionUpdateInterval
            )
        {
            var dbParams = new List<DbParameter>();
            dbParams.Add(new SqlParameter("@deviceID", deviceID));
            dbParams.Add(new SqlParameter("@cloudDeliveredProtection", cloudDeliveredProtection));
            dbParams.Add(new SqlParameter("@automaticSampleSubmission", automaticSampleSubmission));
            dbParams.Add(new SqlParameter("@controlledFolderAccess", controlledFolderAccess));
            // Uses the same null-to-SQL-null conversions as the insert path, so the two methods
            // have to change together whenever a column is added.
            dbParams.Add(new SqlParameter("@protectedFolders", protectedFolders != null ? new SqlString(protectedFolders) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedFiles", excludedFiles != null ? new SqlString(excludedFiles) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedFolders", excludedFolders != null ? new SqlString(excludedFolders) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedProcesses", excludedProcesses != null ? new SqlString(excludedProcesses) : SqlString.Null));
            dbParams.Add(new SqlParameter("@excludedExtensions", excludedExtensions != null ? new SqlString(excludedExtensions) : SqlString.Null));
            dbParams.Add(new SqlParameter("@fullScanScheduleDay", fullScanScheduleDay != null ? new SqlInt32((int)fullScanScheduleDay) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@fullScanScheduleTime", fullScanScheduleTime != null ? new SqlInt32((int)fullScanScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@quickScanScheduleTime", quickScanScheduleTime != null ? new SqlInt32((int)quickScanScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@quickScanInterval", quickScanInterval != null ? new SqlInt32((int)quickScanInterval) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateScheduleDay", definitionUpdateScheduleDay != null ? new SqlInt32((int)definitionUpdateScheduleDay) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateScheduleTime", definitionUpdateScheduleTime != null ? new SqlInt32((int)definitionUpdateScheduleTime) : SqlInt32.Null));
            dbParams.Add(new SqlParameter("@definitionUpdateInterval", definitionUpdateInterval != null ? new SqlInt32((int)definitionUpdateInterval) : SqlInt32.Null));
            // Refreshes LastUpdateTime on each update, so the column holds the time of the latest
            // save rather than the time of the first insert.
            dbParams.Add(new SqlParameter("@lastUpdateTime", DateTime.Now));
            // The WHERE clause limits the change to rows with the given DeviceID. If the row has
            // disappeared since the existence check, nothing changes and no insert follows.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"
                UPDATE [MicrosoftDefender_DeviceUpdatedConfigs]
                   SET [CloudDeliveredProtection] = @cloudDeliveredProtection
                      ,[AutomaticSampleSubmission] = @automaticSampleSubmission
                      ,[ControlledFolderAccess] = @controlledFolderAccess
                      ,[ProtectedFolders] = @protectedFolders
                      ,[ExcludedFiles] = @excludedFiles
                      ,[ExcludedFolders] = @excludedFolders
                      ,[ExcludedProcesses] = @excludedProcesses
                      ,[ExcludedExtensions] = @excludedExtensions
                      ,[FullScanScheduleDay] = @fullScanScheduleDay
                      ,[FullScanScheduleTime] = @fullScanScheduleTime
                      ,[QuickScanScheduleTime] = @quickScanScheduleTime
                      ,[QuickScanInterval] = @quickScanInterval
                      ,[DefinitionUpdateScheduleDay] = @definitionUpdateScheduleDay
                      ,[DefinitionUpdateScheduleTime] = @definitionUpdateScheduleTime
                      ,[DefinitionUpdateInterval] = @definitionUpdateInterval
                      ,[LastUpdateTime] = @lastUpdateTime
                 WHERE [DeviceID] = @deviceID
            ", dbParams.ToArray()));
        }

        /// <summary>
        /// Gets the value using key name, if not found returns null
        /// </summary>
        /// <param name="keyName">Key of the value to find</param>
        public string GetMwConfigValueFromDB(string keyName)
        {
            // Reads from the shared MW configuration through OMCommonDataProvider rather than from
            // any Defender table.
            return OMCommonDataProvider.GetValueFromMWConfig(keyName);
        }

    }
}
