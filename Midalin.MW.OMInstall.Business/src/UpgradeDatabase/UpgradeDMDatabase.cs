using System;
using System.Data.SqlClient;
using LANRITOR.Setup;
using Midalin.MW.Install.Business.DMInstaller;
using Midalin.MW.Install.Business.UpgradeDatabase;

namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// The Device Manager's SQL CE database upgrade: a version listed in SupportedDBUpgradePath_OM_CE.xml
    /// runs the scripts of the DBUpgrade folder through UpgradeMWDataSdf, which keeps its own dirty state
    /// in MWConfig. The SQL Server hooks of UpgradeBase have no SQL CE counterpart.
    /// </summary>
    public class UpgradeDMDatabase : UpgradeBase
    {
        public UpgradeDMDatabase(MWUpgrade mwUpgrade)
            : base(DBProductInitial.DM, mwUpgrade)
        {
        }

        public override void DoUpgrade()
        {
            UpdateStatusString("Started");
            if (!UpgradeUtils.IsSupportedUpgradeVersion(ProductInitial, DBVersion))
            {
                SetupLog.Fatal("Device Manager database version " + DBVersion + " is not supported by the database upgrade.");
                Succeeded = false;
                return;
            }
            UpgradeMWDataSdf.Upgrade(DBConnectionString, UpgradeUtils.GetOMDBUpgradeFolder(), DBVersion);
            UpdateStatusString("Finished");
        }

        public override void SaveDirtyInfoToDB(String strScriptPath, String strDbName, String strConnectionString, bool bIsDirty) { throw new NotSupportedException(); }
        public override bool WasFailedFromPreviousUpgrade(String strDbName, String strConnectionString, out string strFailureSQLFileName) { throw new NotSupportedException(); }
        public override bool ExecuteScriptFromSQL(SqlConnection upgradeConnection, String strVarDBName, String strSQLFileName, bool bReplaceDBName, out string strError) { throw new NotSupportedException(); }
        public override bool WasFailedFromSqlcmdUpgrade(string dbName) { throw new NotSupportedException(); }
        public override Version GetDirtyFromVersion(string dbName) { throw new NotSupportedException(); }
        public override void SaveSqlcmdDirtyInfoToDB(string dbName, Version failureFromVersion, bool bIsDirty) { throw new NotSupportedException(); }
    }
}
