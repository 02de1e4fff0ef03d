using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Common;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Core;
using LANRITOR.Communication.Wcf;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Common.AttributeBasedAlert;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport;
using Midalin.MW.OM.MWExpertSystem.Business.Alerting;
using Midalin.MW.OM.MWExpertSystem.Business.Communication;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Midalin.MW.OM.MWExpertSystem.Business.UpdateServices;
using Xunit;

namespace LANRITOR.Tests.Communication
{
    /// <summary>
    /// The Service Center stand-in in its own process on 127.0.0.1, and the service's link to it
    /// (ServiceCenter) started on the current database as the service starts it. Sent() sends what
    /// is packaged and answers what the stand-in received since the last call.
    /// </summary>
    public class ScStandInFixture : IDisposable
    {
        private readonly string dataDir = ProgramRunner.NewDir();
        private readonly Process standIn;
        private readonly int port;
        private int read;

        public ScStandInFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + dataDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening"))
            {
            }
        }

        /// <summary>Adds the transmission tables to the current database and starts the link to the stand-in.</summary>
        public void StartServiceCenter()
        {
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "Communication.sql")).Split(';').Where(s => s.Trim().Length > 0))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
            read = 0;
            AdminProxy.CurrentAdminProxy = new StandInAdminProxy(port);
            ServiceCenter.Instance.Start();
            Sent();   // what earlier tests of this process left in the buffers (plug-in events) goes first
        }

        public void StopServiceCenter()
        {
            ServiceCenter.Instance.Stop();
            AdminProxy.CurrentAdminProxy = null;
            // Mono's WCF client leaves an ambient transaction on the calling thread.
            System.Transactions.Transaction.Current = null;
        }

        public List<object> Sent()
        {
            ServiceCenter.Instance.SendAllData();
            string kept = Path.Combine(dataDir, "Transmission", DataBaseUtil.GetSiteGUID().ToString());
            List<object> received = new List<object>();
            for (string file; File.Exists(file = Path.Combine(kept, (read + 1) + ".bin")); read++)
            {
                received.Add(new BinarySerializer().DeSerialize(File.ReadAllBytes(file)));
            }
            return received;
        }

        /// <summary>Queues a command for the current site at the stand-in's OMCommand.svc.</summary>
        public void Queue(FastCommand command)
        {
            new StandInAdminProxy(port).GetOMCommandService().RunCommand(command);
        }

        public void Dispose()
        {
            if (!standIn.HasExited)
            {
                standIn.Kill();
                standIn.WaitForExit();
            }
        }

        /// <summary>The service's proxy, with the transmission endpoint pointed at the stand-in.</summary>
        private class StandInAdminProxy : Midalin.MW.OM.Business.OMAdminProxy
        {
            private readonly int port;

            public StandInAdminProxy(int port)
            {
                this.port = port;
            }

            public override ITransmissionControllerV6 GetTransmissionControllerService()
            {
                return Channel<ITransmissionControllerV6>("TransmissionController.svc");
            }

            public override IOMCommandServiceV6 GetOMCommandService()
            {
                return Channel<IOMCommandServiceV6>("OMCommand.svc");
            }

            private T Channel<T>(string name)
            {
                return new ChannelFactory<T>(new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None },
                    new EndpointAddress("http://127.0.0.1:" + (port + 1) + "/scmessaging/" + name + "?SiteGuid=" + DataBaseUtil.GetSiteGUID())).CreateChannel();
            }
        }
    }

    /// <summary>
    /// What the service's modules report reaches the Service Center stand-in (a raised alert, the
    /// ASM patch data from the update server stand-in) and what it queues reaches the modules (a device's patch configuration),
    /// through the service's custom commands, on a database made from the shipped schema.
    /// </summary>
    [Collection("MWData database")]
    public class ServiceCenterReportsTests : IDisposable, IClassFixture<ScStandInFixture>
    {
        private readonly string dir = ProgramRunner.NewDir();
        private readonly ScStandInFixture sc;

        public ServiceCenterReportsTests(ScStandInFixture sc)
        {
            this.sc = sc;
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + Path.Combine(dir, "MWData.sdf"), DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + Path.Combine(dir, "MWData.sdf")).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';').Where(s => s.Trim().Length > 0))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", Guid.NewGuid().ToString());
            sc.StartServiceCenter();
            AlertBuffer.Instance.TakeAlerts();
        }

        public void Dispose()
        {
            sc.StopServiceCenter();
        }

        private static void Command(LightAgentConstants.Command command)
        {
            new Service().Command(command);
        }

        [Fact]
        public void ARaisedAlertReachesTheServiceCenterWithTheNextSend()
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO AlertType (AlertTypeID, AlertTypeName, IsLegacy90, AlertSourceType) VALUES (3, 'PerformanceCounters', 0, 1)"));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO AlertRule (AlertRuleID, AlertID, AlertTypeID, OccurrencesThreshold, OccurrencesThresholdIntervalInMins) VALUES (901, 41, 3, 1, 10)"));
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO AlertRuleAttribute (AlertRuleID, AlertAttributeTypeID, Name, Value, DataType) VALUES (901, 1, 'CpuLoad', '90', 'Double')"));
            Midalin.MW.OM.MWExpertSystem.Business.Alerting.Entry.Main();
            AlertFactory.Instance().ProcessDataPoint(AlertType.PerformanceCounters, 12, DateTime.UtcNow,
                new List<DataPointAttributeData> { new DataPointAttributeData { Name = "CpuLoad", Value = 97.0, DataType = "Double" } });

            Command(LightAgentConstants.Command.ForceFlushAndSendAllData);

            DataTable alert = ((DataSet)Assert.Single(sc.Sent())).Tables["Alert"];
            Assert.Equal("41 12", alert.Rows[0]["AlertID"] + " " + alert.Rows[0]["ObjectID"]);
        }

        [Fact]
        public void ASMPatchDataNowReachesTheServiceCenter_ByBulletinOfTheDownloadablePatches()
        {
            Guid device = Guid.NewGuid(), patch = Guid.NewGuid(), notDownloadable = Guid.NewGuid();
            string metadata = Path.Combine(dir, "windows.db");
            using (var conn = new SQLiteConnection("Data Source=" + metadata))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "create table PatchDetail (Guid text, BulletinId text, Notification text, Severity text, IsDownloadable int);"
                    + "insert into PatchDetail values (@p, 'MS24-001', null, 'Critical', 1), (@n, 'MS24-002', null, 'Low', 0)";
                cmd.Parameters.AddWithValue("@p", patch.ToString());
                cmd.Parameters.AddWithValue("@n", notDownloadable.ToString());
                cmd.ExecuteNonQuery();
            }
            File.WriteAllText(Path.Combine(dir, "metadata.json"), "{\"WindowsPatchDataDbFileLocation\":\"" + metadata + "\"}");
            Utils.WriteRegistryValue(@"SOFTWARE\Obsavio MSP\Managed Workplace\MW.ASM.NanoserviceHost\MW.ASM.IVNT.Metadata.UpdateOrchestrator", "configLocation", Path.Combine(dir, "metadata.json"));
            Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport.Entry.Main();
            var events = new[] { patch, notDownloadable }.Select(p => new { DeviceGuid = device, UpdateGuid = p, EventID = 183, LastChangeTime = new DateTime(2024, 1, 2) });
            using (new LANRITOR.Tests.Patching.UpdateServerProcess(dir, new { DeviceEvents = events,
                Devices = new[] { new { DeviceGuid = device, TargetGroupGuid = Guid.Empty, LastReportedStatusTime = new DateTime(2024, 1, 1, 10, 0, 0) } } }))
            {
                try
                {
                    Command(LightAgentConstants.Command.ASMPatchStatusReportToSC);
                    Command(LightAgentConstants.Command.ASMPatchAgentDataReportToSC);
                }
                finally
                {
                    ASMPatchStatusReportManager.Instance().OnStop();
                }
            }

            List<object> sent = sc.Sent();
            var report = (ASMBulletinDeviceStatusCommandData)sent[0];
            DataRow status = report.PatchStatusData.Rows.Cast<DataRow>().Single();
            Assert.Equal(device + " MS24-001 " + patch + " 1", status["DeviceGuid"] + " " + status["BulletinID"] + " " + status["PatchUID"] + " " + status["Severity"]);
            Assert.Equal(device, report.DeviceLastReportedStatusTimeData.Rows.Cast<DataRow>().Single()["DeviceGuid"]);
            Assert.Equal(device, ((ASMDeviceStatusCommandData)sent[1]).Data.Rows.Cast<DataRow>().Single()["DeviceGuid"]);
        }

        [Fact]
        public void APatchDeviceConfigurationFromTheServiceCenterConfiguresThePatchAgentAndNoPolicyRemovesIt()
        {
            const string policy = "WUServer=http://127.0.0.1:8530";
            PatchAgentFactory factory = PatchAgentFactory.Instance();
            sc.Queue(new ServiceModuleCommand
            {
                OMGuid = DataBaseUtil.GetSiteGUID(),
                Command = TextBasedOMCommands.UpdatePatchDeviceConfiguration,
                Args = new Dictionary<string, string> { { "DeviceID", "31" }, { "DeviceGuid", Guid.NewGuid().ToString() }, { "PatchPolicy", policy } }
            });
            Command(LightAgentConstants.Command.RefreshCommandsFromSC);

            Assert.Equal(policy, SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT [PatchPolicy] FROM [PatchAgentConfigurations] WHERE [DeviceID] = 31")));
            Assert.NotNull(factory.GetPatchAgent(31));

            sc.Queue(new ServiceModuleCommand
            {
                OMGuid = DataBaseUtil.GetSiteGUID(),
                Command = TextBasedOMCommands.UpdatePatchDeviceConfiguration,
                Args = new Dictionary<string, string> { { "DeviceID", "31" } }
            });
            Command(LightAgentConstants.Command.RefreshCommandsFromSC);
            Assert.Null(factory.GetPatchAgent(31));
        }

        /// <summary>The service with its custom commands callable as the service control manager calls them.</summary>
        private class Service : MWExpertSystem.Main
        {
            public void Command(LightAgentConstants.Command command)
            {
                OnCustomCommand((int)command);
            }
        }
    }
}
