using System;
using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// The Onsite Manager's counterpart of UpgradeSQLCE.ExeDMUpgrade: upgrades the MWData database on
    /// the site's SQL Server (Express) instance from the version it holds.
    /// </summary>
    public class UpgradeSQLExpress
    {
        /// <summary>
        /// Returns false if the version is not supported, a script fails or anything throws.
        /// </summary>
        public static bool ExeOMUpgrade(string connectionString, string dbName)
        {
            bool upgradeSucceeded = true;
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                builder.InitialCatalog = dbName;
                string strConnectionString = builder.ConnectionString;

                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(strConnectionString, DatabaseType.SqlServer);

                string versionNumber = OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
                string buildNumber = OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
                Version origDBVersion = new Version(versionNumber + "." + buildNumber);

                UpgradeOMDatabase upgradeDatabase = new UpgradeOMDatabase(new MWUpgrade(dbName, strConnectionString, origDBVersion));
                upgradeDatabase.UpgradeDB();
                upgradeSucceeded = upgradeDatabase.Succeeded;

                if (!upgradeSucceeded)
                {
                    SetupLog.Fatal("Onsite Manager database upgrade failed.");
                }
            }
            catch (Exception ex)
            {
                upgradeSucceeded = false;
                SetupLog.Fatal("ExeOMUpgrade() Exception: " + ex.ToString());
            }

            return upgradeSucceeded;
        }
    }
}
