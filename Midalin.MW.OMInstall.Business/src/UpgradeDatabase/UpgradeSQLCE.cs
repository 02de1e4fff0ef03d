/*
 * Upgrades a SQL Server Compact 4.0 MWData database file. ExeDMUpgradeGeneric points
 * SqlHelperGeneric at the file, reads the stored version from MWConfig, looks up an XML upgrade
 * path and runs the generic upgrade chain. A missing path counts as success only when the database
 * already matches the setup's own version. ExecSqlScript is a fixed sequence of statements that
 * moves AutomatedTask from a ScriptGuid and Version pair to a ScriptID foreign key and adds an
 * AutomatedTaskHistory table. UpdateVersionInfo writes a four-part version back into MWConfig, and
 * unlike the other two methods it sets no SqlHelperGeneric instance itself.
 */
using System;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.OMDataSetTableAdapters;
using System.Management;
using System.Data;
using LANRITOR.Setup;
using System.Data.Common;


namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// Every member apart from the empty constructor is static, so no instance is needed to use the
    /// class.
    /// </summary>
    public class UpgradeSQLCE
    {
        public UpgradeSQLCE()
        { 
        }

        /// <summary>
        /// Managed Workplace Database upgrade based on general database upgrade across product.
        /// </summary>
        /// <returns></returns>
        public static bool ExeDMUpgradeGeneric(string mwDataSdfFile)
        {
            bool result = true;
            bool noUpgradePath = false;

            try
            {
                string strCurrentDir = SetupHelper.GetCurrentDir();
                // The upgrade chain receives the DBUpgrade folder under the setup's current
                // directory.
                strCurrentDir = System.IO.Path.Combine(strCurrentDir, "DBUpgrade");

                // Get connection string from MWData.sdf
                string strConnectionString = "Data Source=\"{0}\"";
                // The path is quoted inside Data Source, so a path containing spaces stays one
                // value.
                strConnectionString = string.Format(strConnectionString, mwDataSdfFile);
                // This call comes before the MWConfig reads below, so those reads and the later
                // SQL run against this file with the CE 4.0 type.
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.CE40);

                // get version from the database:  
                string strVersionNum = OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
                string strBuildNum = OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");

                string strDBoldVersion = strVersionNum + "." + strBuildNum;
                Version version = new Version(strDBoldVersion);
                string strOldDBUpgradeVersion = version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString();

                // Get current master upgrade path
                UpgradePath upgradePath = new UpgradePath(DBUpgradeProduct.MWData);
                // The path lookup gets the full four-part version, while the chain below gets only
                // the three-part one.
                string strDBUpgradeXmlFilePath = upgradePath.GetDBUpgradeXmlPathForSQL(strDBoldVersion, "MWData");

                // No upgrade path found for this version
                if (string.IsNullOrEmpty(strDBUpgradeXmlFilePath))
                {
                    // This flag only means "do not run the upgrade chain"; the
                    // result set below decides whether that counts as success.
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

                if (!noUpgradePath)
                {
                    // Prepare for testing
                    string developmentIssue;
                    // This check runs only when an upgrade path exists. If any SQL file is
                    // reported as unhandled, the method returns false at once and logs the
                    // details.
                    if (!UpgradeOMDatabase.IsDBUpgradeReadyForTesting(out developmentIssue))
                    {
                        result = false;
                        LANRITOR.Setup.SetupLog.Fatal("Device Manager database upgrade process is not ready because at least one SQL file is not handled." + Environment.NewLine + Environment.NewLine + developmentIssue);
                        return result;
                    }

                    // MW_Data DB Upgrade Chain (for product and MW_Backup project)
                    UpgradeDatabaseGeneric mWDataDBUpgrade = new UpgradeDatabaseGeneric("MWData", "OM", strConnectionString, strCurrentDir, strOldDBUpgradeVersion, DatabaseType.CE40, false);
                    try
                    {
                        // The first argument forces every SQL file in the chain to run instead of
                        // an optimized subset. Any exception from the chain is logged here and
                        // reported as false.
                        result = mWDataDBUpgrade.UpgradeOM(true, strDBUpgradeXmlFilePath, false, DatabaseType.CE40); // This can bypass the optimization and force upgrade with all sql files.
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        LANRITOR.Setup.SetupLog.Fatal("ExeDMUpgradeGeneric() upgrade exception: " + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                LANRITOR.Setup.SetupLog.Fatal("ExeDMUpgradeGeneric() Exception: " + ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Rewrites AutomatedTask to reference Script by its integer ScriptID instead of the
        /// ScriptGuid and Version pair, then adds AutomatedTaskHistory. The connection setup comes
        /// before the try, so an exception there reaches the caller. Inside the try, the first
        /// failing statement stops the rest, and the method returns false with the exception
        /// logged.
        /// </summary>
        public static bool ExecSqlScript(string strMWDataSdfFile)
        {
            // Get connection string from MWData.sdf
            string strConnectionString = "Data Source={0}";
            strConnectionString = string.Format(strConnectionString, strMWDataSdfFile);
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.CE40);
            bool result = true;
            try
            {

                #region remove column from AutomatedTask and add in ScriptID

                string sqlStatement = "Alter table AutomatedTask Drop Constraint FK_AutomatedTask_Script";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed " + sqlStatement);

                // ScriptID is added as nullable so existing rows can take the column before the
                // loop below fills in their values.
                sqlStatement = "Alter table AutomatedTask add ScriptID int null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);

                // The inner join returns only tasks whose ScriptGuid and Version both match a
                // Script row, and tasks without a match are not updated.
                sqlStatement = @"select AutomatedTask.ScriptGuid
                                           , Script.ScriptID 
                                           ,AutomatedTask.Version
                                       from AutomatedTask join Script on AutomatedTask.ScriptGuid = Script.ScriptGuid and AutomatedTask.Version = Script.Version";
                DataSet result1 = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(sqlStatement));
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                DataTable rowRef1 = result1.Tables[0];
                foreach (DataRow row1 in rowRef1.Rows)
                {

                    string scriptIdFromScriptTable = row1["ScriptID"].ToString();
                    string scriptGuidFromScriptAndAutomatedTableJoinTable = row1["ScriptGuid"].ToString();
                    string versionfromScriptAndAutomatedTableJoinTable = row1["Version"].ToString();

                    // ScriptID comes back as an object and is converted to an int through its
                    // string form for the integer parameter.
                    int scripidInt = System.Convert.ToInt32(scriptIdFromScriptTable);

                    // Each joined row updates every AutomatedTask row with the same guid and
                    // version, so duplicate task rows all receive the same ScriptID.
                    sqlStatement = @"update AutomatedTask set ScriptID = @ScriptIDFromScript
                                           where ScriptGuid=@ScriptGuidFromAutomatedTask
                                        and Version = @Version
                                             ";
                    DbParameter[] parArr = new DbParameter[3]
                    {
                        SqlHelperGeneric.CreateDbParameterInt("@ScriptIDFromScript", scripidInt),
                        SqlHelperGeneric.CreateDbParameter("@ScriptGuidFromAutomatedTask", SqlDbType.UniqueIdentifier, scriptGuidFromScriptAndAutomatedTableJoinTable),
                        SqlHelperGeneric.CreateDbParameterNVarchar("@Version", 50, versionfromScriptAndAutomatedTableJoinTable)
                    };
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement, parArr), -1);
                }


                // Removes the tasks the join did not match, which still have a null ScriptID.
                // Without this step, the NOT NULL change below would meet null values.
                sqlStatement = "Delete AutomatedTask where ScriptID is null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                sqlStatement = "Alter table AutomatedTask alter column ScriptID int NOT null";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                // The new foreign key is added only after every remaining row holds a non-null
                // ScriptID.
                sqlStatement = "Alter table AutomatedTask Add CONSTRAINT FK_AutomatedTask_ScriptID_Script_ScriptID_FK FOREIGN KEY (ScriptID) REFERENCES [Script] (ScriptID)";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                sqlStatement = "ALTER TABLE Script Drop Constraint AK_Script_ScriptGuid_Version";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                // Version and ScriptGuid are dropped last because the update loop above matches
                // rows on them.
                sqlStatement = "Alter table AutomatedTask Drop Column Version";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                sqlStatement = "Alter table AutomatedTask Drop Column ScriptGuid";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);

                // AutomatedTaskHistory starts empty, and the primary key added next allows one row
                // per AutomatedTaskGuid.
                sqlStatement = @"CREATE TABLE AutomatedTaskHistory (     
	                                    [AutomatedTaskGuid] [uniqueidentifier] NOT NULL,
	                                    [DeleteTime] DateTime not null	       
                                        )";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);
                sqlStatement = "ALTER TABLE [AutomatedTaskHistory] ADD CONSTRAINT PK_AutomatedTaskHistory PRIMARY KEY ([AutomatedTaskGuid])";
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStatement), -1);
                SetupLog.Info("CE DB upgrade - executed  " + sqlStatement);

                #endregion
            }
            catch (Exception ex)
            {
                result = false;
                LANRITOR.Setup.SetupLog.Fatal("SQL CE Database upgrade exception: " + ex.ToString());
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
