/*
 * Upgrades a SQL Server Compact data file during setup. ExeDMUpgradeGeneric points the shared
 * SqlHelperGeneric instance at the file and reads the stored version from the VersionNumber and
 * BuildNumber config values. It then asks the upgrade-path lookup for a script location and either
 * runs the generic upgrader or only checks the stored version against the running install.
 * ExecSqlScript is a fixed migration that relinks AutomatedTask rows from ScriptGuid plus Version
 * to Script.ScriptID and creates a history table. UpdateVersionInfo writes an install version back
 * into the same two config values and, unlike the other two methods, sets no connection of its
 * own.
 */
using System;
using System.Data;
using System.IO;
using System.Data.Common;

namespace MWInstallManager
{
    public class UpgradeSQLCE
    {
        /// <summary>
        /// Returns true when the upgrade succeeds or the stored version already matches the running
        /// install on Major.Minor.Build. Returns false for an unsupported version, unready upgrade
        /// scripts or any exception, and logs each of these as fatal.
        /// </summary>
        public static bool ExeDMUpgradeGeneric(string mwDataSdfFile)
        {
            bool bReturn = true;
            try
            {
                bool bNeedUpgrade = false;
                string strCWD = Midalin.MW.Install.Business.SetupHelper.GetCurrentDir();

                // This DBUpgrade folder under the current directory is handed to
                // UpgradeDatabaseGeneric as its working folder.
                strCWD = Path.Combine(strCWD, "DBUpgrade"); 
                 
                // The file path is wrapped in double quotes inside the connection string, so a
                // path with spaces stays one Data Source value.
                string strConnectionString = "Data Source=\"{0}\"";

                strConnectionString = string.Format(strConnectionString, mwDataSdfFile);

                // Every later data call in this method goes through SqlHelperGeneric or
                // OMCommonDataProvider, so the instance is set before the config values are read.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, LANRITOR.DataAccess.Sql.DatabaseType.SqlCe);

                // get the database version
                string strVersionNumber = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
                string strBuildNumber = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
                string curDBVersion = strVersionNumber + "." + strBuildNumber;
                Version versionFromDB = new Version(curDBVersion);
                string curDBVersionWithoutRevis = versionFromDB.Major.ToString() + "." + versionFromDB.Minor.ToString() + "." + versionFromDB.Build.ToString();

                // go find out if this database version is the upgrade entry
                string strDBPath = new Midalin.MW.Install.Business.UpgradeDatabase.UpgradePath(Midalin.MW.Install.Business.UpgradeDatabase.DBUpgradeProduct.DMConsole).GetDBUpgradeXmlPathForSQL(curDBVersion, "MWData");
                // An empty path means the lookup has no upgrade entry for the full stored version.
                // Setting bNeedUpgrade to true here is what skips the upgrade block below; the
                // flag stays false only when a path was found.
                if (string.IsNullOrEmpty(strDBPath))
                {
                    // no upgrade needed
                    bNeedUpgrade = true;

                    Version curIntallDbVersion = LANRITOR.Setup.VersioningControl.GetCurrentRunningAssemblyFileVersion(); // database should be upgraded to the current install DB version.
                    if (versionFromDB.Major == curIntallDbVersion.Major && versionFromDB.Minor == curIntallDbVersion.Minor && versionFromDB.Build == curIntallDbVersion.Build)
                    {
                        LANRITOR.Setup.SetupLog.Info("Skipped DM Database upgrade as its version is " + curDBVersion);
                        bReturn = true;
                    }
                    else
                    {
                        LANRITOR.Setup.SetupLog.Fatal("DM Database version " + curDBVersion + " is not supported by current database upgrade.");
                        bReturn = false;
                    }
                }
                if (!bNeedUpgrade)
                {
                    string sqlScriptsHasNewStructure; // If any existing SQL script has been changed already. 

                    // When the check fails, the out text is appended to the log and the method
                    // returns before any change reaches the database.
                    if (!Midalin.MW.OMInstall.Business.UpgradeDatabase.UpgradeOMDatabase.IsDBUpgradeReadyForTesting(out sqlScriptsHasNewStructure))
                    {
                        bReturn = false;
                        LANRITOR.Setup.SetupLog.Fatal("Device Manager database upgrade process is not ready because at least one SQL file is not handled." + System.Environment.NewLine + System.Environment.NewLine + sqlScriptsHasNewStructure);
                        return bReturn;
                    }

                    // Perform the actual upgrade
                    Midalin.MW.OMInstall.Business.UpgradeDatabase.UpgradeDatabaseGeneric dbUpgrade = new Midalin.MW.OMInstall.Business.UpgradeDatabase.UpgradeDatabaseGeneric(
                        "MWData",
                        "OM",
                        strConnectionString,
                        strCWD,
                        curDBVersionWithoutRevis,
                        LANRITOR.DataAccess.Sql.DatabaseType.SqlCe,
                        false);

                    // This inner catch logs an upgrade exception and turns it into a false result.
                    // Only exceptions thrown before this point reach the outer handler.
                    try
                    {
                        // Runs the upgrade from the script path found for the stored version. The
                        // result of this call alone decides success when no exception occurs.
                        bReturn = dbUpgrade.UpgradeOM(true, strDBPath, false);
                    }
                    catch (Exception ex)
                    {
                        bReturn = false;
                        LANRITOR.Setup.SetupLog.Fatal("ExeDMUpgradeGeneric() upgrade exception: " + ex.ToString());
                    }

                }
            }
            catch (Exception e)
            {
                // Catches failures from the version parsing, the path lookup, the readiness check
                // and the upgrader's construction.
                bReturn = false;
                LANRITOR.Setup.SetupLog.Fatal("ExeDMUpgradeGeneric() Exception: " + e.ToString());
            }
            return bReturn;
        }

        /// <summary>
        /// Manually execution sql script.
        /// </summary>
        public static bool ExecSqlScript(string strMWDataSdfFile)
        {
            // Binds the shared instance to the given file. Every statement below runs through it
            // in the order written.
            Midalin.MW.OM.DataAccess.SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(string.Format("Data Source={0}", strMWDataSdfFile), LANRITOR.DataAccess.Sql.DatabaseType.SqlCe);
            bool retValue = true;

            try
            {
                // The old foreign key on AutomatedTask is dropped first, because the columns it
                // may depend on are removed further down.
                string sqlCmd = "Alter table AutomatedTask Drop Constraint FK_AutomatedTask_Script";
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed " + sqlCmd);
         
                // The new column is added as nullable so existing rows can take it before values
                // are filled in.
                sqlCmd = "Alter table AutomatedTask add ScriptID int null";
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);
       
                sqlCmd = @"select AutomatedTask.ScriptGuid
                                           , Script.ScriptID 
                                           ,AutomatedTask.Version
                                       from AutomatedTask join Script on AutomatedTask.ScriptGuid = Script.ScriptGuid and AutomatedTask.Version = Script.Version";

                // Pairs each AutomatedTask row with the Script row that has the same ScriptGuid
                // and Version, yielding the ScriptID to copy across.
                DataSet wDS = Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteDataSet(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd));
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                // Each matched pair produces one update. Rows that find no matching Script row
                // never get a ScriptID.
                foreach (DataRow rdDr in wDS.Tables[0].Rows)
                {
                    string _ScriptID = rdDr["ScriptID"].ToString();
                    string _ScriptGuid = rdDr["ScriptGuid"].ToString();
                    string _Version = rdDr["Version"].ToString();
                    // Convert.ToInt32 throws if the text is not an integer, which ends the whole
                    // migration through the catch below.
                    int _ScriptIDInt = Convert.ToInt32(_ScriptID);

                    sqlCmd = @"update AutomatedTask set ScriptID = @ScriptIDFromScript
                                           where ScriptGuid=@ScriptGuidFromAutomatedTask
                                        and Version = @Version
                                             ";
                    // The GUID is passed as UniqueIdentifier and the version as nvarchar(50), so
                    // the WHERE clause matches the stored column values.
                    DbParameter[] sqlParameters = {
														Midalin.MW.OM.DataAccess.SqlHelperGeneric.CreateDbParameterInt("@ScriptIDFromScript", _ScriptIDInt ),
														Midalin.MW.OM.DataAccess.SqlHelperGeneric.CreateDbParameter("@ScriptGuidFromAutomatedTask", SqlDbType.UniqueIdentifier, _ScriptGuid ),
														Midalin.MW.OM.DataAccess.SqlHelperGeneric.CreateDbParameterNVarchar("@Version",50, _Version )		
                                        };
                    Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd, sqlParameters), -1);
                }
                //Clean up the automatedtask data. We don't have backward compatible so have to delete these records.
                sqlCmd = @"Delete AutomatedTask where ScriptID is null";
                // Rows still holding a null ScriptID are exactly the unmatched ones. Removing them
                // is required before the column can become NOT NULL.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                // change AutomatedTask.ScriptID null type to not null
                sqlCmd = @"Alter table AutomatedTask alter column ScriptID int NOT null";
                // This would fail if any null ScriptID were left, which is why the delete runs
                // first.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                //create FK
                sqlCmd = @"Alter table AutomatedTask Add CONSTRAINT FK_AutomatedTask_ScriptID_Script_ScriptID_FK FOREIGN KEY (ScriptID) REFERENCES [Script] (ScriptID)";
                // The new key ties AutomatedTask.ScriptID to Script.ScriptID and replaces the link
                // dropped at the start.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                // delete script table's constraint
                sqlCmd = @"ALTER TABLE Script Drop Constraint AK_Script_ScriptGuid_Version";
                // Removes the alternate key on Script over ScriptGuid and Version, since task rows
                // now refer to scripts by ID.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                //Drop the Version column - this should be no risk for missing data
                sqlCmd = @"Alter table AutomatedTask Drop Column Version";
                // Version and ScriptGuid are dropped only after their values have been used to
                // fill ScriptID.
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                sqlCmd = @"Alter table AutomatedTask Drop Column ScriptGuid";
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

                // Creates a table holding one AutomatedTaskGuid and a DeleteTime per entry.
                sqlCmd = @"CREATE TABLE AutomatedTaskHistory (     
	                                    [AutomatedTaskGuid] [uniqueidentifier] NOT NULL,
	                                    [DeleteTime] DateTime not null	       
                                        )";
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);
                
                // The primary key on AutomatedTaskGuid allows at most one history row per task
                // GUID.
                sqlCmd = @"ALTER TABLE [AutomatedTaskHistory] ADD CONSTRAINT PK_AutomatedTaskHistory PRIMARY KEY ([AutomatedTaskGuid])";
                Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteNonQuery(new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlCmd), -1);
                LANRITOR.Setup.SetupLog.Info("CE DB upgrade - executed  " + sqlCmd);

            }
            catch (Exception ex)
            {
                // Statements run one at a time and nothing here rolls back earlier ones. A failure
                // at any step leaves the steps before it applied and returns false.
                retValue = false;
                LANRITOR.Setup.SetupLog.Fatal("SQL CE Database upgrade exception: " + ex.ToString());
            }

            return retValue;
        }


        /// <summary>
        /// During DM Upgrade, we will set the version into the database to make sure the further upgrade can handled correctly.
        /// </summary>
        /// <returns>true if saved : else false</returns>
        public static bool UpdateVersionInfo(string strCurrentOMVersion)
        {
            bool bReturn = true;
            try
            {
                Version curInstallVersion = new Version(strCurrentOMVersion);
                string strCurInstallDbVersion = curInstallVersion.Major.ToString() + "." + curInstallVersion.Minor.ToString() + "." + curInstallVersion.Build.ToString();
                string strCurInstallDbBuild = curInstallVersion.Revision.ToString();

                Midalin.MW.OM.DataAccess.OMCommonDataProvider.SetValueInMWConfig("VersionNumber", strCurInstallDbVersion);
                Midalin.MW.OM.DataAccess.OMCommonDataProvider.SetValueInMWConfig("BuildNumber", strCurInstallDbBuild);
            }
            catch (Exception e)
            {
                // A parse failure or a failed config write is logged and reported as false. If the
                // second write fails, the first one stays applied.
                bReturn = false;
                LANRITOR.Setup.SetupLog.Fatal("SQL CE Database UpdateVersionInfo() exception: " + e.ToString());
            }
            return bReturn;
        }

    }
}
