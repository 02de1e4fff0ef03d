/*
 * Upgrades an embedded SQL CE database file. It points the shared SqlHelperGeneric instance at the
 * .sdf file, reads the stored version from the VersionNumber and BuildNumber config values, runs
 * the Device Manager upgrade, and then runs data conversions chosen by that original version.
 * ExecSqlScript changes AutomatedTask to link to Script by ScriptID instead of ScriptGuid plus
 * Version, and adds an AutomatedTaskHistory table. UpdateVersionInfo writes a version back as the
 * same two config values and sets no connection of its own. Each public method logs any exception
 * as Fatal and returns false instead of throwing, apart from ExecSqlScript's connection setup.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;

using LANRITOR.Common;
using LANRITOR.Setup;
using LANRITOR.DataAccess.Sql;

using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.UpgradeDatabase;

using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OMInstall.Business
{
    public class UpgradeSQLCE
    {
        /// <summary>
        /// Returns true only when DoUpgrade reports Succeeded and nothing throws; any exception,
        /// including a version that cannot be parsed, is caught below and turns the result into
        /// false.
        /// </summary>
        public static bool ExeDMUpgrade(string mwDataSdfFilePath, string dbName)
        {
            bool upgradeSucceeded = true;
            try
            {

                string strConnectionString = "Data Source=" + mwDataSdfFilePath + "; Max Database Size=512;";

                // This must run before GetDBVersion and the upgrade, since both go through the
                // shared helper instance it replaces.
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.CE40);

                // The version is read before upgrading, so the gates below compare against the
                // version the database had on arrival.
                Version origDBVersion = GetDBVersion(strConnectionString);
 
                UpgradeDatabase.UpgradeDMDatabase upgradeDatabase =
                    new UpgradeDatabase.UpgradeDMDatabase(new MWUpgrade(dbName, strConnectionString, origDBVersion));
                upgradeDatabase.DoUpgrade();
                upgradeSucceeded = upgradeDatabase.Succeeded;

                // A failed upgrade is only logged here; the version-gated conversions below still
                // run.
                if (!upgradeSucceeded)
                {
                    SetupLog.Fatal("Device Manager database upgrade failed.");
                }

                // v 12.1.1
                // Decode and re-encode unencryped ManagedElementData
                if (origDBVersion < new Version("12.1.1"))
                {
                    UpgradeDatabase.DMManagedElementDataConverter.ConvertManagedElementData();
                }

                // 12.2.0 - DM embedded database converted to SQL CE.
                if (origDBVersion < new Version("12.2.0"))
                {
                    UpgradeDatabase.DMManagedElementDataConverter.ConvertManagedElementDataMW12SP2();
                }
            }
            catch (Exception ex)
            {
                upgradeSucceeded = false;
                SetupLog.Fatal("ExeDMUpgrade() Exception: " + ex.ToString());
            }

            return upgradeSucceeded;
        }

        private static Version GetDBVersion(string connectionString)
        {
            string versionNumber = OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
            string buildNumber = OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
            return new Version(versionNumber + "." + buildNumber);
        }

        public static bool ExecSqlScript(string strMWDataSdfFile)
        {
            // This call is outside the try, so a failure here reaches the caller instead of
            // returning false. Unlike ExeDMUpgrade, the connection string sets no Max Database
            // Size.
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(string.Format("Data Source={0}", strMWDataSdfFile), DatabaseType.CE40);

            bool ret = true;

            try
            {
                string sqlStrTable = "";

                sqlStrTable = "Alter table AutomatedTask Drop Constraint FK_AutomatedTask_Script";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed " + sqlStrTable);


                // The column is added as nullable so existing rows can be kept until the loop
                // below fills it in.
                sqlStrTable = "Alter table AutomatedTask add ScriptID int null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                sqlStrTable = @"select AutomatedTask.ScriptGuid
                                           , Script.ScriptID 
                                           ,AutomatedTask.Version
                                       from AutomatedTask join Script on AutomatedTask.ScriptGuid = Script.ScriptGuid and AutomatedTask.Version = Script.Version";

                // The inner join returns only tasks whose ScriptGuid and Version match a Script
                // row; all other tasks keep a null ScriptID.
                DataSet ds = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    string scriptID = dr["ScriptID"].ToString();
                    string ScriptGuid = dr["ScriptGuid"].ToString();
                    string Version = dr["Version"].ToString();


                    int strScriptID = Convert.ToInt32(scriptID);


                    sqlStrTable = @"update AutomatedTask set ScriptID = @ScriptIDFromScript
                                           where ScriptGuid=@ScriptGuidFromAutomatedTask
                                        and Version = @Version
                                             ";

                    DbParameter[] versionParams = new DbParameter[]
                {
                   SqlHelperGeneric.CreateDbParameterInt("@ScriptIDFromScript", strScriptID)
                   , SqlHelperGeneric.CreateDbParameter("@ScriptGuidFromAutomatedTask",SqlDbType.UniqueIdentifier, ScriptGuid)
                   ,SqlHelperGeneric.CreateDbParameterNVarchar("@Version", 50, Version)
                };
                    // Sets the ScriptID on every AutomatedTask row with that ScriptGuid and
                    // Version pair, not just one row.
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable, versionParams));
                }



                // Removes tasks that found no matching script. This must happen before the next
                // statement, which cannot make the column NOT NULL while nulls remain.
                sqlStrTable = "Delete AutomatedTask where ScriptID is null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                sqlStrTable = "Alter table AutomatedTask alter column ScriptID int NOT null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                // The new foreign key on ScriptID takes the place of the constraint dropped at the
                // start.
                sqlStrTable = "Alter table AutomatedTask Add CONSTRAINT FK_AutomatedTask_ScriptID_Script_ScriptID_FK FOREIGN KEY (ScriptID) REFERENCES [Script] (ScriptID)";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                // The Script alternate key on ScriptGuid and Version is dropped only after
                // AutomatedTask has been given a new key through ScriptID.
                sqlStrTable = "ALTER TABLE Script Drop Constraint AK_Script_ScriptGuid_Version";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);


                // Version and ScriptGuid are removed only after the loop above has used them to
                // fill in ScriptID.
                sqlStrTable = "Alter table AutomatedTask Drop Column Version";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                sqlStrTable = "Alter table AutomatedTask Drop Column ScriptGuid";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                sqlStrTable = @"CREATE TABLE AutomatedTaskHistory (     
	                                    [AutomatedTaskGuid] [uniqueidentifier] NOT NULL,
	                                    [DeleteTime] DateTime not null	       
                                        )";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);

                // The primary key, added as a separate statement, allows one history row per
                // AutomatedTaskGuid.
                sqlStrTable = @"ALTER TABLE [AutomatedTaskHistory] ADD CONSTRAINT PK_AutomatedTaskHistory PRIMARY KEY ([AutomatedTaskGuid])";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStrTable));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStrTable);
            }
            catch (Exception ex)
            {
                // A failure at any statement stops the remaining ones; the statements before it
                // are not undone here.
                ret = false;
                SetupLog.Fatal("SQL CE Database upgrade exception: " + ex.ToString());
            }

            return ret;
        }

        // Version dbVersion is Current database version that is already has been upgraded!
        public static bool UpdateVersionInfo(string dbVersion)
        {
            bool retVal = true;
            try
            {
                Version dbVer = new Version(dbVersion);
                string strDBVersionNumber = dbVer.Major.ToString() + "." + dbVer.Minor.ToString() + "." + dbVer.Build.ToString();
                string strDBBuildNumber = dbVer.Revision.ToString();

                // These are the same two keys that GetDBVersion reads, written as separate calls.
                OMCommonDataProvider.SetValueInMWConfig("VersionNumber", strDBVersionNumber);
                OMCommonDataProvider.SetValueInMWConfig("BuildNumber", strDBBuildNumber);
            }
            catch (Exception ex)
            {
                retVal = false;
                SetupLog.Fatal("SQL CE Database UpdateVersionInfo() exception: " + ex.ToString());
            }

            return retVal;
        }
    }
}
