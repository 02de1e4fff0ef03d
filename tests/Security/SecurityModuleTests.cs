using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Tests.Business;
using Midalin.MW.Business.DataProvider.UAV;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business;
using Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Manager;
using IXTADOR.Common.DataContracts;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using log4net.Appender;
using Xunit;

namespace LANRITOR.Tests.Security
{
    /// <summary>The service's security modules, started as Main.cs starts them, on a database made from the shipped schema.</summary>
    [Collection("MWData database")]
    public class SecurityModuleTests : IDisposable, IClassFixture<SyberaConsoleFixture>, IClassFixture<LANRITOR.Tests.Communication.ScStandInFixture>
    {
        readonly string dir = ProgramRunner.NewDir();
        readonly SyberaConsoleFixture console;
        readonly LANRITOR.Tests.Communication.ScStandInFixture sc;

        public SecurityModuleTests(SyberaConsoleFixture console, LANRITOR.Tests.Communication.ScStandInFixture sc)
        {
            this.console = console;
            this.sc = sc;
            string db = Path.Combine(dir, "MWData.sdf");
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + db, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + db).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';').Where(s => s.Trim().Length > 0))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
            foreach (string statement in new[] { "BitLocker.sql", "MicrosoftDefender.sql", "S1.sql" }.SelectMany(f => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", f)).Split(';')).Where(s => s.Contains("CREATE")))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement.Substring(statement.IndexOf("CREATE"))));
            }
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", Guid.NewGuid().ToString());
            sc.StartServiceCenter();
        }

        public void Dispose()
        {
            sc.StopServiceCenter();
            var uav = new UavConfigDataProvider();
            uav.SetUavConfigValue(VelrarenManager.AccountIdKey, "");
            uav.SetUavConfigValue(VelrarenManager.SettingIdKey, "");
        }

        /// <summary>What reached the Service Center stand-in since the last call.</summary>
        List<object> Reports()
        {
            return sc.Sent();
        }

        [Fact]
        public void Velraren_CreatesTheSiteAccountAndPolicy_AndStops()
        {
            new UavConfigDataProvider().SetUavConfigValue(VelrarenManager.AccountIdKey, "");
            new UavConfigDataProvider().SetUavConfigValue(VelrarenManager.SettingIdKey, "");
            Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Entry.Main();
            var manager = VelrarenManagerFacade.Instance.GetVelrarenManager();
            Assert.False(string.IsNullOrEmpty(manager.SettingId));
            Assert.Contains(manager.SettingId, new SyberaProvider(new UavConfigDataProvider()).GetSettingIdsForSyberaAccountId(manager.AccountId).Select(s => s.id));

            string account = manager.AccountId;
            Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Entry.Main();   // a restart keeps the site's account
            Assert.Equal(account, manager.AccountId);

            manager.OnStop();
            Assert.False(manager.IsInitialized);
        }
    
        [Fact]
        public void BitLocker_SendSettings_QueuesTheStoredSettingsAndVolumes()
        {
            Guid device = Guid.NewGuid();
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [BitLockerSettings] VALUES (@d, '', 1, 1, 0, 'C:', 'Site', 'PC-01', @m, '', 0)",
                new System.Data.SqlClient.SqlParameter("@d", device), new System.Data.SqlClient.SqlParameter("@m", new DateTime(2026, 1, 2))));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [Asset_Win32_EncryptableVolume] VALUES (@a, @d, 'C:', 1, 2)",
                new System.Data.SqlClient.SqlParameter("@a", Guid.NewGuid()), new System.Data.SqlClient.SqlParameter("@d", device)));
            Midalin.MW.OM.MWExpertSystem.Business.BitLocker.Entry.Main();

            Midalin.MW.OM.MWExpertSystem.Business.BitLocker.BitLockerManager.Instance().SendBitLockerSettingsToSC();

            var reports = Reports();
            var data = (LANRITOR.Communication.Commands.UpdateBitLockerSettingsCommandData)reports[0];
            var setting = data.Convert(data.BitLockerSettings.Rows.Cast<System.Data.DataRow>().Single());
            Assert.Equal(device + "C:PC-01True", setting.DeviceGuid + setting.DriveLetter + setting.DeviceName + setting.EncryptUsedOnly);
            Assert.Equal(2, ((IList<EncryptableVolumeAsset>)reports[1]).Single().ConversionStatus);
        }

        [Fact]
        public void Defender_UpdateSettingsNow_SendsEachDevicesChangedSettingsOnce()
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [MicrosoftDefender_DeviceTargetConfigs] VALUES (7, 1, 0, 1, 'C:\\p', '', 'C:\\x.exe', '', '.tmp', 3, 120, 60, 1, 2, 30, 8)"));
            Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender.Entry.Main();
            var defender = Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender.DefenderManager.Instance();

            defender.UpdateMicrosoftDefenderSettingsNow();
            var sent = ((System.Data.DataTable)Reports().Single()).Rows[0];
            Assert.Equal(120, sent["FullScanScheduleTime"]);
            var stored = new Midalin.MW.OM.DataAccess.MicrosoftDefender.SqlMicrosoftDefenderDataProvider().GetDevicesLastUpdatedConfigSettings().Tables[0].Rows[0];
            Assert.Equal("7 3 C:\\x.exe .tmp", stored["DeviceID"] + " " + stored["FullScanScheduleDay"] + " " + stored["ExcludedFolders"] + " " + stored["ExcludedExtensions"]);

            defender.UpdateMicrosoftDefenderSettingsNow();   // nothing changed: nothing sent
            Assert.Empty(Reports());
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [MicrosoftDefender_DeviceTargetConfigs] VALUES (8, 0, 0, 0, '', '', '', '', '', 1, 0, 0, 4, 0, 0, 0)"));
            defender.UpdateMicrosoftDefenderSettingsNow();
            Assert.Equal(4, ((System.Data.DataTable)Reports().Single()).Rows[0]["QuickScanInterval"]);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("UPDATE [MicrosoftDefender_DeviceTargetConfigs] SET [FullScanScheduleDay] = 5 WHERE [DeviceID] = 7"));
            defender.UpdateMicrosoftDefenderSettingsNow();   // a changed device is sent again and its stored row updated
            Assert.Equal(7, ((System.Data.DataTable)Reports().Single()).Rows[0]["DeviceID"]);
            Assert.Equal(5, new Midalin.MW.OM.DataAccess.MicrosoftDefender.SqlMicrosoftDefenderDataProvider().GetDevicesLastUpdatedConfigSettings().Tables[0].Select("DeviceID = 7").Single()["FullScanScheduleDay"]);
        }

        [Fact]
        public void SecurityScans_RunOnTheServicesCommandOnlyWhileTheSiteIsEnrolled()
        {
            // The project holds no scan code beyond the managers' entries: a scan run is logged.
            const string installKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
            string isOml = LANRITOR.Common.Utils.ReadRegistryValue(installKey, "IsOML");
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(memory);
            try
            {
                var service = new Service();
                LANRITOR.Common.Utils.WriteRegistryValue(installKey, "IsOML", "False");
                service.Command(LightAgentConstants.Command.SiteSecurity);
                service.Command(LightAgentConstants.Command.PatchSecurity);
                service.Command(LightAgentConstants.Command.ToggleSecurityAssessmentEnrollmentStatus);
                service.Command(LightAgentConstants.Command.SiteSecurity);
                service.Command(LightAgentConstants.Command.PatchSecurity);
                LANRITOR.Common.Utils.WriteRegistryValue(installKey, "IsOML", "True");   // a Device Manager runs no site scan
                service.Command(LightAgentConstants.Command.SiteSecurity);

                Assert.Equal(new[] { "Site Security Scan is disabled.", "Patch Security Scan is disabled.",
                    "SiteSecurityScanManager: site security scan requested", "PatchSecurityScanManager: patch security scan requested", "Site Security Scan is turnoed off for DM" },
                    memory.GetEvents().Select(e => e.RenderedMessage).Where(m => m.Contains("Security Scan is") || m.Contains("security scan requested")));
                Assert.True(((Midalin.MW.SCInterface.RmmAgent.SecurityAssessment.SecurityAssessmentEnrollmentCommandData)Reports().Single()).Enrolled);
            }
            finally
            {
                LANRITOR.Common.Utils.WriteRegistryValue(installKey, "IsOML", isOml);
                ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root.RemoveAppender(memory);
            }
        }

        /// <summary>The service with its custom commands callable as the service control manager calls them.</summary>
        class Service : MWExpertSystem.Main
        {
            public void Command(LightAgentConstants.Command command)
            {
                OnCustomCommand((int)command);
            }
        }
    }
}
