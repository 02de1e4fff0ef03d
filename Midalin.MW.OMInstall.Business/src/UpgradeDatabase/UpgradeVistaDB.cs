/*
 * Upgrades a VistaDB MWData.vdb5 file with the same three methods as the SQL Server Compact
 * upgrader: a generic upgrade chain chosen from the version stored in MWConfig, a fixed
 * AutomatedTask migration, and a version write-back. The two upgrade methods point
 * SqlHelperGeneric at the file with the VistaDB type before reading or running SQL.
 * PrepareUpgradeMacDM.UpgradeMWDataDatabaseVistaDB calls ExeDMUpgradeGeneric and catches the
 * exceptions this method lets through.
 */
using System;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.DataAccess;
using System.Data;
using LANRITOR.Setup;


namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// Upgrades the VistaDB MWData database.
    /// </summary>
    public class UpgradeVistaDB
    {
        public UpgradeVistaDB()
        { 
        }

        /// <summary>
        /// Database upgrade between version numbers, based on the generic database upgrade.
        /// </summary>
        /// <param name="mwDatabaseFile"></param>
        /// <returns></returns>
        public static bool ExeDMUpgradeGeneric(string mwDatabaseFile)
        {
            bool result = true;
            bool noUpgradePath = false;
            string currentDir = SetupHelper.GetCurrentDir();
            currentDir = System.IO.Path.Combine(currentDir, "DBUpgrade");

            // Get connection string from MWData.vdb5
            string strConnectionString = "Data Source=\"{0}\"";
            strConnectionString = string.Format(strConnectionString, mwDatabaseFile);
            // This is set first so the MWConfig reads below and the upgrade chain use this VistaDB
            // file.
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.VistaDB);

            // get version from the database:  
            string strVersionNum = OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
            string strBuildNum = OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");

            string strDBoldVersion = strVersionNum + "." + strBuildNum;
            // No code in this method catches exceptions. A stored version that does not parse,
            // such as "5.2.1." from an empty BuildNumber, therefore propagates to the caller
            // instead of returning false.
            Version version = new Version(strDBoldVersion);
            string strOldDBUpgradeVersion = version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString();

            // Get current master upgrade path
            UpgradePath upgradePath = new UpgradePath(DBUpgradeProduct.MWDataVistaDB);
            // The lookup uses the VistaDB product entry, not the plain MWData one, and passes the
            // full four-part version.
            string strDBUpgradeXmlFilePath = upgradePath.GetDBUpgradeXmlPathForSQL(strDBoldVersion, "MWData");

            // No upgrade path found for this version
            if (string.IsNullOrEmpty(strDBUpgradeXmlFilePath))
            {
                noUpgradePath = true;
                Version objVersionOfUpgrade = new Version(LANRITOR.Setup.VersioningControl.GetCurrentFileVersion());
                if (version.Major == objVersionOfUpgrade.Major && version.Minor == objVersionOfUpgrade.Minor && version.Build == objVersionOfUpgrade.Build)
                {
                    LANRITOR.Setup.SetupLog.Info("Skipped DM Database upgrade as its version is " + strDBoldVersion);
                    result = true;
                }
                else
                {
                    LANRITOR.Setup.SetupLog.Fatal("DM Database version " + strDBoldVersion + " is not supported by current database upgrade.");
                    result = false;
                }
            }

            // Unlike the Compact upgrader, no readiness check on the SQL files runs before the
            // chain starts.
            if (!noUpgradePath)
            {
                // MW_Data DB Upgrade Chain (for product and MW_Backup project)


                UpgradeDatabaseGeneric mWDataDBUpgrade = new UpgradeDatabaseGeneric("MWData", "OM", strConnectionString, currentDir, strOldDBUpgradeVersion, DatabaseType.VistaDB, false);
                result = mWDataDBUpgrade.UpgradeOM(true, strDBUpgradeXmlFilePath, false, DatabaseType.CE40); // This can bypass the optimization and force upgrade with all sql files.
            }
            return result;
        }

        /// <summary>
        /// Fills the ScriptID of AutomatedTask rows from Script rows matching their ScriptGuid and
        /// Version, then drops the Version column. No statement here adds ScriptID, so the column
        /// must already exist. ScriptGuid, the column's nullability and the foreign keys beyond the
        /// dropped one are not touched.
        /// </summary>
        public static bool ExecSqlScript(string strMWDataFile)
        {
            // Get connection string from MWData.vdb5
            string strConnectionString = "Data Source={0}";
            strConnectionString = string.Format(strConnectionString, strMWDataFile);
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.VistaDB);
            bool result = true;
            try
            {
                #region remove column from AutomatedTask

                string sqlStatement = "Alter table AutomatedTask Drop Constraint FK_AutomatedTask_Script";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("Vista DB upgrade - executed " + sqlStatement);
                // 1) get a data return of the AutomatedTask's ScriptGuid and the Script's ScriptID (Primary key from the Script table) and AutomatedTask Version (just to be complete sake we will use these fields to ensure a proper match up)
                sqlStatement = @"select AutomatedTask.ScriptGuid
                                           , Script.ScriptID 
                                           ,AutomatedTask.Version
                                       from AutomatedTask join Script on AutomatedTask.ScriptGuid = Script.ScriptGuid and AutomatedTask.Version = Script.Version";
                DataSet result1 = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(sqlStatement));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                DataTable rowRef1 = result1.Tables[0];
                // Each matched row updates every task row with that guid and version. Unmatched
                // tasks keep whatever ScriptID they had, since nothing here deletes them.
                foreach (DataRow row1 in rowRef1.Rows)
                {

                    string scriptIdFromScriptTable = row1["ScriptID"].ToString();
                    string scriptGuidFromScriptAndAutomatedTableJoinTable = row1["ScriptGuid"].ToString();
                    string versionfromScriptAndAutomatedTableJoinTable = row1["Version"].ToString();

                    int scripidInt = System.Convert.ToInt32(scriptIdFromScriptTable);

                    sqlStatement = @"update AutomatedTask set ScriptID = @ScriptIDFromScript
                                           where ScriptGuid=@ScriptGuidFromAutomatedTask
                                        and Version = @Version
                                             ";
                    System.Data.Common.DbParameter[] parArr = new System.Data.Common.DbParameter[3]
                    {
                        SqlHelperGeneric.CreateDbParameterInt("@ScriptIDFromScript", scripidInt),
                        SqlHelperGeneric.CreateDbParameter("@ScriptGuidFromAutomatedTask", SqlDbType.UniqueIdentifier, scriptGuidFromScriptAndAutomatedTableJoinTable),
                        SqlHelperGeneric.CreateDbParameterNVarchar("@Version", 50, versionfromScriptAndAutomatedTableJoinTable)
                    };
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement, parArr), -1);
                }

                // Version is dropped only after the loop, because the loop needs it to match rows.
                sqlStatement = "Alter table AutomatedTask Drop Column Version";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                #endregion

            }
            catch (Exception ex)
            {
                result = false;
                LANRITOR.Setup.SetupLog.Fatal("SQL Vista Database upgrade exception: " + ex.ToString());
            }
            return result;
        }

        public static bool UpdateVersionInfo(string strCurrentOMVersion)
        {
            bool result = true;
            try
            {
                // Read Version number of setup - installed and upgraded build
                Version objVersion = new Version(strCurrentOMVersion);
                string strVersionNum = objVersion.Major.ToString() + "." + objVersion.Minor.ToString() + "." + objVersion.Build.ToString();
                string strBuildNum = objVersion.Revision.ToString();
                OMCommonDataProvider.SetValueInMWConfig("VersionNumber", strVersionNum);
                OMCommonDataProvider.SetValueInMWConfig("BuildNumber", strBuildNum);
            }
            catch (Exception ex)
            {
                result = false;
                LANRITOR.Setup.SetupLog.Fatal("SQL CE Database UpdateVersionInfo() exception: " + ex.ToString());
            }
            return result;
        }
    }
}
