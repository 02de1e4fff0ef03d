using System;
using System.Collections.Generic;
using System.Linq;
using Midalin.MW.Business.DataProvider.UAV;
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request;
using Xunit;

namespace LANRITOR.Tests.Business
{
    /// <summary>010's SYBERA client against the console stand-in.</summary>
    public class SyberaProviderTests : IClassFixture<SyberaConsoleFixture>
    {
        private readonly SyberaConsoleFixture console;

        public SyberaProviderTests(SyberaConsoleFixture console)
        {
            this.console = console;
        }

        const string Report = @"{""name"":""PC-01"",
            ""status"":{""vpsVersion"":""24010101"",""vpsVersionUpToDate"":true,""programVersion"":""23.1"",""programVersionUpToDate"":false,""restartIsRequired"":true},
            ""shields"":[{""feature"":""FILE_SHIELD"",""activated"":true,""installable"":true,""install"":true,""enabled"":true,""state"":true},
                         {""feature"":""WEB_SHIELD"",""activated"":false,""installable"":true,""install"":false,""enabled"":false,""state"":false}],
            ""virusChest"":[{""id"":""v1"",""fileName"":""a.exe"",""location"":""C:\\Temp"",""virusName"":""EICAR"",""status"":""ACTIVE""},
                            {""id"":""v2"",""fileName"":""b.dll"",""location"":""C:\\Temp"",""virusName"":""Trojan"",""status"":""ACTIVE""}]}";

        [Fact]
        public void SiteAccountPolicyAndDevice_AreCreatedAssignedAndRead()
        {
            var provider = new SyberaProvider(new UavConfigDataProvider());

            var account = provider.RegisterAccount(4711);
            Assert.NotNull(account.sybera_account_id);
            Assert.NotNull(account.id);   // the console's default policy

            var policy = provider.CreateSettings(account.sybera_account_id);
            Assert.Equal("CloudCare default", policy.name);
            Assert.Equal(2, provider.GetSettingIdsForSyberaAccountId(account.sybera_account_id).Count());

            string agentUuid = Guid.NewGuid().ToString();
            console.AgentReports(account.sybera_account_id, agentUuid, Report);
            Assert.NotNull(provider.AssignDeviceSetting(policy.id, new SyberaSettingAssignDevice { devices = new[] { agentUuid } }));
            var device = provider.GetAllDevices(account.sybera_account_id).devices.Single();
            Assert.Equal(policy.id, device.setting);
            Assert.Equal("PC-01", device.name);

            var status = provider.GetSyberaStatus(account.sybera_account_id, agentUuid);
            Assert.Equal(Guid.Parse(agentUuid), status.DeviceId);
            Assert.Equal("24010101", status.VpsVersion);
            Assert.True(status.RestartIsRequired);
            var shields = provider.GetSyberaShieldsStatus(account.sybera_account_id, agentUuid);
            Assert.Equal(new[] { "FILE_SHIELD:True", "WEB_SHIELD:False" }, shields.ShieldStatuses.Statuses.Select(s => s.Feature + ":" + s.Enabled));

            Assert.True(provider.DeleteVirusChestItems(account.sybera_account_id, agentUuid, new List<string> { "v2" }));
            var chest = provider.GetVirusChest(account.sybera_account_id, agentUuid);
            Assert.Equal(2, chest.RealTotal);
            Assert.Equal(1, chest.AvailableTotal);
            Assert.Equal(new[] { "EICAR:ACTIVE", "Trojan:DELETE_REQ" }, chest.Items.Select(i => i.VirusName + ":" + i.Status));

            var installer = provider.GetInstallUrl(account.sybera_account_id, policy.id, isServer: true);
            Assert.StartsWith(console.Url + "installers/" + account.sybera_account_id + "/VELRAREN-WIN_SERVER-FULL", installer.url);
            Assert.Contains("setting=" + policy.id, installer.iniFile);
        }

        [Fact]
        public void VirusChest_ReturnsTheRequestedPage()
        {
            var provider = new SyberaProvider(new UavConfigDataProvider());
            var account = provider.RegisterAccount("site-3", SyberaAccountOriginType.CloudCare);
            string agentUuid = Guid.NewGuid().ToString();
            console.AgentReports(account.sybera_account_id, agentUuid, Report);

            Assert.Equal(new[] { "b.dll" }, provider.GetVirusChest(account.sybera_account_id, agentUuid, 1, 2).Items.Select(i => i.FileName));
        }

        [Fact]
        public async System.Threading.Tasks.Task DeleteDeviceAsync_WithABlankAgent_ReturnsFalse()
        {
            var provider = new SyberaProvider(new UavConfigDataProvider());
            Assert.False(await provider.DeleteDeviceAsync(provider.RegisterAccount("site-4", SyberaAccountOriginType.CloudCare).sybera_account_id, ""));
        }

        [Fact]
        public void DeviceStatusAndRemoval_AndTheErrorPaths()
        {
            var provider = new SyberaProvider(new UavConfigDataProvider());
            var account = provider.RegisterAccount("site-2", SyberaAccountOriginType.CloudCare);
            string agentUuid = Guid.NewGuid().ToString();
            console.AgentReports(account.sybera_account_id, agentUuid, @"{""name"":""PC-02""}");

            Assert.True(provider.UpdateDeviceStatus(account.sybera_account_id, agentUuid, false));
            Assert.Equal("DISABLED", provider.GetAllDevices(account.sybera_account_id).devices.Single().status);
            Assert.True(provider.DeleteDevice(account.sybera_account_id, agentUuid));
            Assert.Empty(provider.GetAllDevices(account.sybera_account_id).devices);

            // A blank id answers without a call; the console's refusal reaches the caller as an HTTP exception.
            Assert.Null(provider.GetAllDevices(" "));
            var ex = Assert.Throws<SyberaProviderHttpException>(() => provider.GetSyberaStatus(account.sybera_account_id, agentUuid));
            Assert.Contains("NotFound", ex.Message);
            Assert.Throws<Exception>(() => provider.AssignDeviceSetting(account.id, new SyberaSettingAssignDevice { devices = new string[0] }));
            Assert.Equal(SyberaTaskType.AV_SCAN_QUICK.ToString(), provider.GetDefaultTaskRequestSettings(SyberaTaskType.AV_SCAN_QUICK).type);
        }
    }
}
