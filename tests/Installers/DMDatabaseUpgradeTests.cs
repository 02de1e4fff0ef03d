using System.Data.SqlServerCe;
using System.IO;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.PreUpgrade;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OMInstall.Business;
using Midalin.MW.OMInstall.Business.PreUpgrade;
using LANRITOR.DataAccess.Sql;
using Xunit;

namespace LANRITOR.Tests.Installers
{
    /// <summary>
    /// The Device Manager's upgrade as the upgrade verb runs it (030 PrepareUpgradeDM, UpgradeSQLCE.ExeDMUpgrade,
    /// then UpdateVersionInfo), on the SQL CE stand-in: the supported-path list and the DBUpgrade scripts sit
    /// beside the running setup, as SetupHelper.GetCurrentDir finds it.
    /// </summary>
    public class DMDatabaseUpgradeTests
    {
        private static string NewSdf(string version, string build)
        {
            string sdf = Path.Combine(ProgramRunner.NewDir(), "MWData_upgraded.sdf");
            new SqlCeEngine("Data Source=" + sdf).CreateDatabase();
            using (var c = new SqlCeConnection("Data Source=" + sdf))
            {
                c.Open();
                foreach (string sql in new[] { "CREATE TABLE MWConfig ([Key] nvarchar(100) PRIMARY KEY, [Value] nvarchar(4000))",
                    "INSERT INTO MWConfig VALUES ('VersionNumber', '" + version + "')", "INSERT INTO MWConfig VALUES ('BuildNumber', '" + build + "')" })
                    new SqlCeCommand(sql, c).ExecuteNonQuery();
            }
            return sdf;
        }

        private static object Scalar(string sdf, string sql)
        {
            using (var c = new SqlCeConnection("Data Source=" + sdf))
            {
                c.Open();
                return new SqlCeCommand(sql, c).ExecuteScalar();
            }
        }

        private static void WithUpgradeFiles(System.Action run)
        {
            string dir = SetupHelper.GetCurrentDir();
            string scripts = Path.Combine(dir, "DBUpgrade", "SQL", "Upgrade", "from_0701");
            Directory.CreateDirectory(scripts);
            File.WriteAllText(Path.Combine(dir, "SupportedDBUpgradePath_OM_CE.xml"),
                "<configuration><MWData><add key='12.5.0.10' value='SQL\\Upgrade\\from_0701\\UpgradeFiles_from_0701_CE.xml'/></MWData></configuration>");
            File.WriteAllText(Path.Combine(scripts, "UpgradeFiles_from_0701_CE.xml"), "<upgrade>"
                + "<file type='sql' path='01.sql'/>"
                + "<file type='sql' path='02.sql'><condition path='cond.sql' applyIf='true'><param name='@key' value='NoSuchKey'/></condition></file>"
                + "</upgrade>");
            File.WriteAllText(Path.Combine(scripts, "01.sql"), "CREATE TABLE Added (A INT)\nGO\nINSERT INTO Added VALUES (7)\nGO\n");
            File.WriteAllText(Path.Combine(scripts, "02.sql"), "INSERT INTO Added VALUES (8)");
            File.WriteAllText(Path.Combine(scripts, "cond.sql"), "SELECT COUNT(*) FROM MWConfig WHERE [Key] = @key");
            try { run(); }
            finally
            {
                File.Delete(Path.Combine(dir, "SupportedDBUpgradePath_OM_CE.xml"));
                Directory.Delete(Path.Combine(dir, "DBUpgrade"), true);
            }
        }

        [Fact]
        public void PreparedDeviceManagerUpgradeRunsTheScriptsWhoseConditionHoldsAndRecordsTheCurrentVersion()
        {
            // the steps of Install's Device Manager upgrade, the MSI install aside
            string omKey = LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager");
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(omKey).Close(); // the installed product's key, where the version before the upgrade is kept
            string install = Path.Combine(ProgramRunner.NewDir(), "Device Manager");
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            File.Move(NewSdf("12.5.0", "10"), Path.Combine(install, "bin", "MWData.sdf"));
            var prepare = new PrepareUpgradeDM(ProductInitial.OM, "12.5.0.10", install);
            WithUpgradeFiles(() =>
            {
                prepare.Prepare();
                Assert.True(prepare.Succeeded);
                Assert.False(File.Exists(Path.Combine(install, "bin", "MWData.sdf")));
                Assert.True(UpgradeSQLCE.ExeDMUpgrade(prepare.SdfFileUsedByUpgrade, "MWData"));
            });
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            string error, sdf;
            Assert.True(prepare.CopyBackMWDataSdfDatabase(out error, out sdf));
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + sdf, DatabaseType.CE40);
            Assert.True(UpgradeSQLCE.UpdateVersionInfo(VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString()));

            Assert.Equal(1, System.Convert.ToInt32(Scalar(sdf, "SELECT COUNT(*) FROM Added")));
            Assert.Equal(7, System.Convert.ToInt32(Scalar(sdf, "SELECT A FROM Added")));
            var current = VersioningControl.GetCurrentRunningAssemblyFileVersion();
            Assert.Equal(current.Major + "." + current.Minor + "." + current.Build, Scalar(sdf, "SELECT [Value] FROM MWConfig WHERE [Key] = 'VersionNumber'"));
            Assert.Equal(current.Revision.ToString(), Scalar(sdf, "SELECT [Value] FROM MWConfig WHERE [Key] = 'BuildNumber'"));
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(omKey, true))
                key.DeleteValue("MWProductVersionBeforeUpgrade", false);
        }

        [Fact]
        public void RollbackWithNoBackupToRestoreReportsFailure()
        {
            string install = Path.Combine(ProgramRunner.NewDir(), "Device Manager");
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            string error;
            Assert.False(new PrepareUpgradeDM(ProductInitial.OM, "12.5.0.10", install).RollBackOML(out error));
            Assert.NotEqual("", error);
        }

        [Fact]
        public void UnlistedOrUnreadableVersionFailsAndRunsNothing()
        {
            string unlisted = NewSdf("12.4.9", "1");
            string unreadable = NewSdf("12.5.0", "");
            WithUpgradeFiles(() =>
            {
                Assert.False(UpgradeSQLCE.ExeDMUpgrade(unlisted, "MWData"));
                Assert.False(UpgradeSQLCE.ExeDMUpgrade(unreadable, "MWData"));
            });
            Assert.Equal(0, System.Convert.ToInt32(Scalar(unlisted, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'Added'")));
        }
    }
}
