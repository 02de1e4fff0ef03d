using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using IXTADOR.Common.Encryption;
using LANRITOR.DataAccess.Sql;
using LANRITOR.ExpertSystem.ActionManagers;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.NetworkTools.MW;
using LANRITOR.Tests.NetworkTools;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Discovery;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.AssetCollection;
using Xunit;

namespace LANRITOR.Tests.Discovery
{
    /// <summary>
    /// The service's discovery and asset modules as Main.cs runs them ("discovery full/delta",
    /// "all-device asset scan") on a fresh MWData database, scanning loopback addresses only.
    /// SNMP needs snmpd on 127.0.0.1:161 (.ci/run); sshd is started on 127.0.0.1:22.
    /// </summary>
    [Collection("MWData database")]
    public class DiscoveryModuleTests : IClassFixture<LocalSshServer>, IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");
        private readonly DiscoveryAdoNetDbProvider store = new DiscoveryAdoNetDbProvider();

        static DiscoveryModuleTests()
        {
            // The agent's socket is made before any ICMP sweep: under Mono the sweep's raw socket is
            // closed while its receive thread still reads, and a socket made after it can get the
            // same descriptor and lose datagrams to that thread (015's DefaultIcmpProvider).
            Assert.NotNull(MwDiscoveryClient.Instance);
        }

        public DiscoveryModuleTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
        }

        public void Dispose()
        {
            File.Delete(databaseFile);
        }

        private static DataTable Entries(params string[] entries)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "ScanType", "IPAddress1", "IPAddress2" })
                table.Columns.Add(column, typeof(string));
            table.Columns.Add("Exclude", typeof(bool));
            foreach (string entry in entries)
            {
                string[] parts = entry.Split(' ');
                table.Rows.Add(parts[0], parts[1], parts.Length > 2 ? parts[2] : null, false);
            }
            return table;
        }

        private static void ScanRanges(bool fullScan, params string[] entries)
        {
            DataSet settings = new DataSet();
            settings.Tables.Add(Entries(entries));
            Assert.True(ActionNwkScan.Instance().UpdateScanSettings(settings));
            Scan(fullScan);
        }

        private static void Scan(bool fullScan)
        {
            ActionNwkScan.Instance().ScanForPrinters = true;
            if (!ActionNwkScan.Instance().IsScanningAllIps)
                ActionNwkScan.Instance().ScanAllIpsAsync(fullScan);
            for (int i = 0; i < 600 && ActionNwkScan.Instance().IsScanningAllIps; i++)
                Thread.Sleep(100);
            Assert.False(ActionNwkScan.Instance().IsScanningAllIps);
            Assert.Equal(100, ActionNwkScan.Instance().GetPercentageComplete());
        }

        [Fact]
        public void FullScan_StoresTheLoopbackDevicesThatAnswer_AndDeviceFactoryHoldsThemUp()
        {
            // An agent on this machine announces itself to the discovery server on UDP 6996.
            MwDiscoveryServer server = MwDiscoveryServer.Instance;
            Guid agentGuid = Guid.NewGuid();
            MwDiscoveryClient.Instance.EstablishConnection(new DeviceIdentityPacket { DeviceGuid = agentGuid, IPAddresses = new List<string> { "127.0.0.1" } }, "127.0.0.1");

            DataSet settings = new DataSet();
            settings.Tables.Add(Entries("Range 127.0.0.1 127.0.0.3"));
            ActionNwkScan.Instance().UpdateScanSettings(settings);
            ActionNwkScan.Instance().UpdateDeviceExclusionRules(Entries("Single 127.0.0.2"));
            Scan(true);

            List<Device> devices = DeviceFactory.Instance().GetDevices().OrderBy(d => d.GetBestIP().IPString).ToList();
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.3" }, devices.Select(d => d.GetBestIP().IPString));
            Assert.All(devices, d => Assert.True(d.IsUp));
            Assert.Equal(agentGuid, devices[0].DeviceGuid);

            DiscoveryDevice local = store.GetDiscoveryDeviceByDeviceGuid(agentGuid);
            Assert.Equal("localhost", local.Name);
            Assert.Equal("MwDiscovery", local.MergeAlgorithm);
            Assert.True(local.IsLocal.Value);
            DiscoveryIpAddress address = store.GetDiscoveryIpAddresses().Single(a => a.Address == "127.0.0.1");
            Assert.Equal(agentGuid, address.MwDiscoveryDeviceGuid);
            Assert.True(address.IcmpStatus.Value);
            Assert.Null(address.ArpMacAddress);
            Assert.Equal(new[] { "localhost" }, store.GetDiscoveryIpAddressDnsReverseLookupNames("127.0.0.1").Select(n => n.Name));
            Assert.Contains(store.GetDiscoveryDevicePortInfoList(agentGuid), p => p.PortNumber == 22 && p.PortAvailability == (int)LANRITOR.NetworkTools.PortProbe.PortAvailability.Open);
            Assert.DoesNotContain(store.GetDiscoveryIpAddresses(), a => a.Address == "127.0.0.2");
        }

        [Fact]
        public void DeltaScan_LooksUpOnlyNewAddresses_FullScanLooksUpAllAgain()
        {
            ScanRanges(true, "Single 127.0.0.1");
            DiscoveryDevice device = store.GetDiscoveryDevices().Single();
            device.Name = "renamed";
            store.UpdateDiscoveryDevice(device);

            ScanRanges(false, "Subnet 127.0.0.0 255.255.255.252");
            Assert.Equal("renamed", store.GetDiscoveryDeviceByDeviceGuid(device.DeviceGuid).Name);
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, DeviceFactory.Instance().GetDevices().Select(d => d.GetBestIP().IPString).OrderBy(ip => ip));

            ScanRanges(true, "Single 127.0.0.1");
            Assert.Equal("localhost", store.GetDiscoveryDeviceByDeviceGuid(device.DeviceGuid).Name);
            Assert.Equal(3, store.GetMaxRunID());
        }

        private static void AddSiteCredential(string protocol, string userName, string encryptedPassword)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "INSERT INTO [Authentication] ([AuthenticationGuid], [UserName], [PwdEncrypted], [Protocol], [ApplicationType]) VALUES (@guid, @user, @password, @protocol, 'Site')",
                new[] { SqlHelperGeneric.CreateDbParameter("@guid", SqlDbType.UniqueIdentifier, Guid.NewGuid()), SqlHelperGeneric.CreateDbParameterNVarchar("@user", 64, userName),
                    SqlHelperGeneric.CreateDbParameterNVarchar("@password", 256, encryptedPassword), SqlHelperGeneric.CreateDbParameterNVarchar("@protocol", 20, protocol) }));
        }

        [Fact]
        public void AssetScan_StoresSnmpSystemGroupAndSshData_WithTheSiteCredentialsThatWork()
        {
            // The machine key the site's passwords are encrypted with.
            using (new MachineKeyContainer())
            {
                AddSiteCredential("SNMP", "not-this-one", null);
                AddSiteCredential("SNMP", "public", null);
                AddSiteCredential("SSH", LocalSshServer.User, EncryptionUtil.AsymmetricEncryptString(LocalSshServer.Password, true));
                ScanRanges(true, "Single 127.0.0.1");
                Guid deviceGuid = DeviceFactory.Instance().GetDevices().Single().DeviceGuid;

                AssetScanManager.Instance.StartScanOfAllDevices();

                DiscoveryDeviceSnmpData snmp = store.GetDiscoveryDeviceSnmpData(deviceGuid);
                Assert.Equal(Environment.MachineName, snmp.SysName);
                Assert.Contains(snmp.Oids, o => o.Oid == "1.3.6.1.2.1.1.6.0" && o.Value == "test-rack");
                DiscoveryDeviceSshData ssh = store.GetDiscoveryDeviceSshData(deviceGuid);
                Assert.Equal(Environment.MachineName, ssh.MachineName);
                Assert.StartsWith("Linux ", ssh.OSString);
                Assert.True(ssh.LastBootTime < DateTime.Now);
                Assert.Null(store.GetDiscoveryDiscoveryDeviceWmiData(deviceGuid));
            }
        }
    }
}
