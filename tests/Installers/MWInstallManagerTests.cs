using System;
using System.IO;
using System.Xml;
using Xunit;

namespace LANRITOR.Tests.Installers
{
    /// <summary>
    /// MWInstallManager.exe's verbs run from its Main, as the setups and the service start it, on an installed site
    /// against the central-server stand-in (InstalledSite).
    /// </summary>
    public class MWInstallManagerTests
    {
        [Fact]
        public void DeviceManagerRegistrationStoresItsResult_AnUnknownCustomerIsRefused_AnUnknownVerbExitsWithOne()
        {
            using (var site = new InstalledSite(true, InstalledSite.Older))
            {
                File.WriteAllText(Path.Combine(site.Setup, "MWSetting.xml"), "<MWSetting><Entry Key='CustomerGuid' Value='" + site.Customer
                    + "'/><Entry Key='VarDomainName' Value='var.example.test'/><Entry Key='SCMessagingURL' Value='" + site.ScMessagingUrl
                    + "'/><Entry Key='SCURL' Value='http://127.0.0.1/'/></MWSetting>");
                Assert.Equal(0, site.Run("DMInstallerRegistration"));
                Assert.Contains("CustomerGuid=" + site.Customer, File.ReadAllText(site.Sc("Agents", site.SiteGuid + ".txt")));
                Assert.Equal("true", site.MWConfig("Registered"));
                Assert.Equal("500", site.Reg("DmErrorCode"));

                File.WriteAllText(site.Sc("customers.txt"), Guid.NewGuid() + "=var.example.test\n");
                Assert.Equal(1, site.Run("DMInstallerRegistration"));
                Assert.Equal("CustomerGuid could not be found", site.Reg("DmExitError"));
                Assert.Equal("false", site.MWConfig("Registered"));

                Assert.Equal(1, site.Run("NoSuchVerb"));
                Assert.Equal("530", site.Reg("DmErrorCode"));
            }
        }

        [Fact]
        public void DeviceManagerUpgradeFromAnOlderVersionUpgradesTheDatabaseWithTheCdnPackageAndStopsAtMsi_AtItsOwnVersionItRunsTheCdnHotfix()
        {
            using (var site = new InstalledSite(true, InstalledSite.Older))
            {
                site.Cdn("OMLSetup", "OMLSetup.msi");
                string scripts = Path.Combine(site.Setup, "DBUpgrade", "SQL", "Upgrade", "from_0701");
                Directory.CreateDirectory(scripts);
                File.WriteAllText(Path.Combine(site.Setup, "SupportedDBUpgradePath_OM_CE.xml"), "<configuration><MWData><add key='" + InstalledSite.Older
                    + "' value='SQL\\Upgrade\\from_0701\\UpgradeFiles_from_0701_CE.xml'/></MWData></configuration>");
                File.WriteAllText(Path.Combine(scripts, "UpgradeFiles_from_0701_CE.xml"), "<upgrade><file type='sql' path='01.sql'/></upgrade>");
                File.WriteAllText(Path.Combine(scripts, "01.sql"), "CREATE TABLE Upgraded (A INT)\nGO\nINSERT INTO Upgraded VALUES (7)\nGO\n");

                Assert.Equal(1, site.Run("Upgrade"));
                string upgraded = Path.Combine(site.Dir, "site" + InstalledSite.Older + "_backup", "bin", "MWData_upgraded.sdf");
                Assert.Equal(7, Convert.ToInt32(InstalledSite.Sql(upgraded, "SELECT A FROM Upgraded")));
                Assert.Matches("Unable to launch msiexec.exe.* /i \"[^\"]*unzip/OMLSetup.msi\"", site.Log);
            }
            using (var site = new InstalledSite(true, InstalledSite.Current))
            {
                site.Cdn("OMLSetup", "OMLSetup.msi");
                site.Cdn("OMLHotfix", "OMHotfix.exe");
                Assert.Equal(1, site.Run("Upgrade"));
                Assert.Contains("cannot be upgraded to the same version", site.Log);
                var result = new XmlDocument();
                result.Load(site.Sc("OMInstallResult", site.SiteGuid + ".xml"));
                Assert.Equal("Unexpected error occurred in hotfix installation.", result.SelectSingleNode("//Table1/LastError").InnerText);
                Assert.Contains("OMHotfix.exe", site.Log);
            }
        }

        [Fact]
        public void HotfixPatchesTheInstallUpToTheServiceStart_UninstallIsReported_RebootPendingIsCleared()
        {
            using (var site = new InstalledSite(true, InstalledSite.Older, "MWInstallLauncher_RebootPending=1"))
            {
                Assert.Equal(0, site.Run("RemoveMWInstallLauncherRebootPending"));
                Assert.Null(site.Reg("MWInstallLauncher_RebootPending"));

                File.WriteAllText(Path.Combine(site.Bin, "Patched.dll"), "old");
                Directory.CreateDirectory(Path.Combine(site.Setup, "PatchedDll"));
                File.WriteAllText(Path.Combine(site.Setup, "PatchedDll", "Patched.dll"), "new");
                Assert.Equal(1, site.Run("HandleDMHotfix"));
                Assert.Equal("new", File.ReadAllText(Path.Combine(site.Bin, "Patched.dll")));
                Assert.Equal("old", File.ReadAllText(Path.Combine(site.Dir, "site", "HotFixBackup", InstalledSite.Older.ToString(), "PatchedDll", "Patched.dll")));
                Assert.Equal(InstalledSite.Current.ToString(), site.Reg("MWProductVersion"));
                Assert.Contains("FailedToStartMWExpertSystemService", site.Log);

                Directory.CreateDirectory(site.Sc("Agents"));
                File.WriteAllText(site.Sc("Agents", site.SiteGuid + ".txt"), "CustomerGuid=" + site.Customer + "\n");
                Assert.Equal(0, site.Run("DMUninstallNotification"));
                Assert.True(File.Exists(site.Sc("Uninstalled", site.SiteGuid + ".txt")));
            }
        }

        [Fact]
        public void HotfixWhoseFolderCannotBeDeployedKeepsTheInstalledVersion()
        {
            using (var site = new InstalledSite(true, InstalledSite.Older))
            {
                Directory.CreateDirectory(Path.Combine(site.Dir, "site", "web"));
                File.WriteAllText(Path.Combine(site.Dir, "site", "web", "page.txt"), "old");
                // the list names the folder web, which the package lacks
                Directory.CreateDirectory(Path.Combine(site.Setup, "PatchedOtherFile"));
                File.WriteAllText(Path.Combine(site.Setup, "PatchedOtherFile", "PatchedOtherFile.xml"),
                    "<root><folders><folder foldername='web' targetpath='web' newfolder='false'/></folders></root>");
                Assert.Equal(1, site.Run("HandleDMHotfix"));
                Assert.Contains("FailedToPatchDll", site.Log);
                Assert.Equal(InstalledSite.Older.ToString(), site.Reg("MWProductVersion"));
            }
        }

        [Fact]
        public void DeviceManagerSilentNewInstallKeepsTheDesktopsUninstallPasswordAndTheContacts()
        {
            using (var site = new InstalledSite(true, null, "DmSilentMode=true"))
            {
                site.Cdn("OMLSetup", "OMLSetup.msi");
                File.WriteAllText(Path.Combine(site.Setup, "MWSetting.xml"), "<MWSetting><Entry Key='CustomerGuid' Value='" + site.Customer
                    + "'/><Entry Key='SCMessagingURL' Value='" + site.ScMessagingUrl + "'/><Entry Key='CustomerContact_Name' Value='Ann'/></MWSetting>");
                // the MSI's omDesktop.xml, in the folder as the install names it (site\Bin)
                Directory.CreateDirectory(Path.Combine(site.Dir, "site", "Bin"));
                File.WriteAllText(Path.Combine(site.Dir, "site", "Bin", "omDesktop.xml"), "<omdesktop><accounts><account><password>secret</password></account></accounts></omdesktop>");
                Assert.Equal(1, site.Run("NewInstall"));
                Assert.Equal("secret", site.Reg("MWUP"));
                Assert.Equal("Ann", site.MWConfig("CustomerContact_Name"));
            }
        }

        [Fact]
        public void OnsiteManagerSilentInstallStopsAtTheMachineCheckThroughWmi()
        {
            using (var site = new InstalledSite(false, InstalledSite.Current))
            {
                File.WriteAllText(Path.Combine(site.Setup, "InstallPreference.xml"), "<OmIntallPreference/>");
                File.WriteAllText(Path.Combine(site.Setup, "InstallSupport.xml"), "<OmIntallSupport/>");
                Assert.Equal(1, site.Run("OMSilentNewInstall"));
                Assert.Equal("528", site.Reg("DmErrorCode"));
                Assert.Contains("OnStartupValidationWarning", site.Reg("DmExitError"));
            }
        }

        [Fact]
        public void OnsiteManagerSilentInstallThatFailsTheStartupCheckExitsWithOne()
        {
            using (var site = new InstalledSite(false, InstalledSite.Current))
            {
                File.WriteAllText(Path.Combine(site.Setup, "InstallPreference.xml"), "<OmIntallPreference/>");
                File.WriteAllText(Path.Combine(site.Setup, "InstallSupport.xml"), "<OmIntallSupport/>");
                // SQL Express has the Onsite Manager's instance registered, but its service is not there
                string sql = Path.Combine(site.Dir, "registry", "LocalMachine", "software", "microsoft", "microsoft sql server", "instance names", "sql");
                Directory.CreateDirectory(sql);
                File.WriteAllText(Path.Combine(sql, "values.xml"), "<values>\n<value name=\"MWLPIOMEXPRESS\"\ntype=\"string\">MSSQL10_50.MWLPIOMEXPRESS</value>\n</values>");
                Assert.Equal(1, site.Run("OMSilentNewInstall"));
                Assert.Contains("MSSQL$MWLPIOMEXPRESS", site.Log);
            }
        }
    }
}
