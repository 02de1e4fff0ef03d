using System;
using System.Data.SqlClient;
using LANRITOR.Setup;
using Midalin.MW.Install.Business.SqlScript;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// The Onsite Manager's SQL Server database upgrade: a version listed in
    /// SupportedDBUpgradePath_OM_Express.xml runs the scripts of the upgrade XML it names, one script
    /// after the other, each in a transaction unless the XML says otherwise. The script being run is
    /// kept in MWConfig (IsDBDirty, DBDirtyFile), so a run after a failed one starts again at that
    /// script. Main.sql through sqlcmd is the SC databases' way (UpgradeUtils) and not taken here.
    /// </summary>
    public class UpgradeOMDatabase : UpgradeBase
    {
        public UpgradeOMDatabase(MWUpgrade mwUpgrade)
            : base(DBProductInitial.OM, mwUpgrade)
        {
        }

        public override void DoUpgrade()
        {
            UpdateStatusString("Started");
            if (!UpgradeUtils.IsSupportedUpgradeVersion(ProductInitial, DBVersion))
            {
                SetupLog.Fatal("Onsite Manager database version " + DBVersion + " is not supported by the database upgrade.");
                Succeeded = false;
                return;
            }

            string upgradeXmlPath = new UpgradePath(ProductInitial).GetDBUpgradeXmlPathForSQL(DBVersion.ToString());
            SetupLog.Info("Onsite Manager database upgrade is using " + upgradeXmlPath);
            SqlScriptList scriptList = new SqlScriptList(upgradeXmlPath, true, DBVersion.ToString(), SqlScriptList.SqlExecutionMethodFromAppConfigure);

            string failedScript;
            bool skipScripts = WasFailedFromPreviousUpgrade(DbName, DBConnectionString, out failedScript);
            using (SqlConnection connection = new SqlConnection(DBConnectionString))
            {
                connection.Open();
                foreach (SqlScriptFile script in scriptList.sqlScriptList)
                {
                    if (skipScripts && script.FileName != failedScript)
                    {
                        SetupLog.Info("Skipping " + script.ScriptPath + ". Reason: applied in previous failed upgrade.");
                        continue;
                    }
                    skipScripts = false;

                    SaveDirtyInfoToDB(script.FileName, DbName, DBConnectionString, true);
                    string error;
                    if (!Execute(connection, script.QList, script.ExecutionMethod == SqlExecutionMethod.PrmQueryList_InTransaction, out error))
                    {
                        SetupLog.Fatal("Onsite Manager database upgrade failed in " + script.ScriptPath + ": " + error);
                        Succeeded = false;
                        return;
                    }
                    SetupLog.Info("Executed " + script.ScriptPath);
                }
            }

            SaveDirtyInfoToDB("", DbName, DBConnectionString, false);
            UpdateStatusString("Finished");
        }

        public override void SaveDirtyInfoToDB(String strScriptPath, String strDbName, String strConnectionString, bool bIsDirty)
        {
            OMCommonDataProvider.SetValueInMWConfig("IsDBDirty", bIsDirty.ToString());
            OMCommonDataProvider.SetValueInMWConfig("DBDirtyFile", strScriptPath);
        }

        public override bool WasFailedFromPreviousUpgrade(String strDbName, String strConnectionString, out string strFailureSQLFileName)
        {
            strFailureSQLFileName = OMCommonDataProvider.GetValueFromMWConfig("DBDirtyFile");
            return OMCommonDataProvider.GetValueFromMWConfig("IsDBDirty") == Boolean.TrueString && !String.IsNullOrEmpty(strFailureSQLFileName);
        }

        /// <summary>
        /// Runs one script file in a transaction; with bReplaceDBName its $(DatabaseName) variable is
        /// replaced by the database's name, as sqlcmd would.
        /// </summary>
        public override bool ExecuteScriptFromSQL(SqlConnection upgradeConnection, String strVarDBName, String strSQLFileName, bool bReplaceDBName, out string strError)
        {
            SqlQueryList qList = new SqlQueryList();
            foreach (SqlQuery query in SqlScriptUtils.SplitStatements(strSQLFileName, SqlScriptUtils.DEFAULT_GO_REGEX))
            {
                qList.Add(bReplaceDBName ? query.Sql.Replace("$(DatabaseName)", strVarDBName) : query.Sql);
            }
            return Execute(upgradeConnection, qList, true, out strError);
        }

        private static bool Execute(SqlConnection connection, SqlQueryList qList, bool inTransaction, out string strError)
        {
            strError = "";
            SqlTransaction transaction = inTransaction ? connection.BeginTransaction() : null;
            try
            {
                foreach (SqlQuery query in qList)
                {
                    using (SqlCommand command = new SqlCommand(query.Sql, connection, transaction))
                    {
                        command.CommandTimeout = 0;
                        command.ExecuteNonQuery();
                    }
                }
                if (transaction != null)
                {
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                return false;
            }
        }

        public override bool WasFailedFromSqlcmdUpgrade(string dbName) { throw new NotSupportedException(); }
        public override Version GetDirtyFromVersion(string dbName) { throw new NotSupportedException(); }
        public override void SaveSqlcmdDirtyInfoToDB(string dbName, Version failureFromVersion, bool bIsDirty) { throw new NotSupportedException(); }
    }
}
