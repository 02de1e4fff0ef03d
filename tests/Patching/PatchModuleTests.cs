using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.ExpertSystem.ManagerNS;
using Microsoft.Win32;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS;
using Midalin.MW.OM.MWExpertSystem.Business.UpdateServices;
using Xunit;

namespace LANRITOR.Tests.Patching
{
    /// <summary>
    /// The service's patch modules on a database made from the shipped schema: the patch agent
    /// driving LGPEdit.exe and SynoTia.exe, the ASM report from an update server on 127.0.0.1
    /// and a SQLite patch metadata file, and the PTBS check.
    /// </summary>
    [Collection("MWData database")]
    public class PatchModuleTests : IDisposable
    {
        const string WU = @"Software\Policies\Microsoft\Windows\WindowsUpdate";
        const string RebootKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        static readonly Guid Device = Guid.NewGuid(), P1 = Guid.NewGuid(), P2 = Guid.NewGuid();

        readonly string dir = ProgramRunner.NewDir();
        HttpListener mwus;

        public PatchModuleTests()
        {
            string db = Path.Combine(dir, "MWData.sdf");
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + db, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + db).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';').Where(s => s.Trim().Length > 0))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
        }

        public void Dispose()
        {
            mwus?.Close();
            Environment.SetEnvironmentVariable("WUA_UPDATES", null);
            Registry.LocalMachine.DeleteSubKeyTree(RebootKey, false);
        }

        static void SetPolicy(int deviceId, string policy)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM [PatchAgentConfigurations]"));
            if (policy != null)
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("INSERT INTO [PatchAgentConfigurations] VALUES (@id, @guid, @policy)",
                    new System.Data.SqlClient.SqlParameter("@id", deviceId), new System.Data.SqlClient.SqlParameter("@guid", Device), new System.Data.SqlClient.SqlParameter("@policy", policy)));
            }
        }

        [Fact]
        public void PatchAgent_SetsThePolicyAndDetects_ReportsState_RebootAndRevert()
        {
            string updates = Path.Combine(dir, "updates.txt");
            File.WriteAllLines(updates, new[]
            {
                "11111111-1111-1111-1111-111111111111|Update KB1|2020-01-01T00:00:00Z|eula",
                "33333333-3333-3333-3333-333333333333|Update KB3|2099-01-01T00:00:00Z|eula",
            });
            Environment.SetEnvironmentVariable("WUA_UPDATES", updates);
            SetPolicy(7, "WUServer=http://127.0.0.1:8530\nWUStatusServer=\nTargetGroup=Servers\nTargetGroupEnabled=1\nElevateNonAdmins=0\n"
                + "AUOptions=4\nAutoInstallMinorUpdates=0\nDetectionFrequency=22\nDetectionFrequencyEnabled=1\nNoAutoUpdate=0\n"
                + "AlwaysAutoRebootAtScheduledTime=1\nAlwaysAutoRebootAtScheduledTimeMinutes=15\nScheduledInstallDay=0\nScheduledInstallTime=3\n"
                + "UseWUServer=1\nNoAutoRebootWithLoggedOnUsers=\nRebootRelaunchTimeoutEnabled=\nRebootRelaunchTimeout=\nRebootWarningTimeoutEnabled=\n"
                + "RebootWarningTimeout=\nRescheduleWaitTimeEnabled=\nRescheduleWaitTime=\nDisableDualScan=1");

            PatchAgentFactory factory = PatchAgentFactory.Instance();
            factory.ResetPatchDataSetTimer();

            PatchAgent agent = factory.GetPatchAgent(7);
            Assert.True(agent.PolicyApplied);
            using (RegistryKey policy = Registry.LocalMachine.OpenSubKey(WU))
            {
                Assert.Equal("http://127.0.0.1:8530", policy.GetValue("WUServer"));
            }
            Assert.Contains("Update KB1|2020-01-01T00:00:00Z|downloaded,eula,installed", File.ReadAllText(updates));

            factory.GetState();
            Assert.Equal(new[] { "Update KB3" }, agent.MissingUpdates);

            Registry.LocalMachine.CreateSubKey(RebootKey).Close();
            factory.CheckPatchNowRebootRequired(null);
            Assert.True(agent.RebootRequired);

            PatchAgent.Deactivate(new Device { DeviceID = 7, DeviceGuid = Device });
            Assert.Null(Registry.LocalMachine.OpenSubKey(WU));

            // The RefresPatchDevices command: the agents follow the table.
            SetPolicy(7, null);
            var changed = new DBChangedEventArgs();
            changed.ChangedTables.Add("PatchAgentConfigurations");
            Manager.OnDbChanged(this, changed);
            Assert.Null(factory.GetPatchAgent(7));
        }

        [Fact]
        public void IncompletePolicy_LeavesTheAgentUnapplied()
        {
            SetPolicy(8, "WUServer=http://127.0.0.1:8530");

            PatchAgentFactory.Instance().ResetPatchDataSetTimer();

            Assert.False(PatchAgentFactory.Instance().GetPatchAgent(8).PolicyApplied);
        }

        void StartMwus()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            mwus = new HttpListener();
            mwus.Prefixes.Add(url);
            mwus.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = mwus.GetContext();
                        string path = context.Request.Url.AbsolutePath, body = "[]";
                        if (path.EndsWith("/metadata/classifications"))
                            body = "[{\"PatchClassificationGuid\":\"" + Guid.NewGuid() + "\",\"Title\":\"Security Updates\"}]";
                        else if (path.EndsWith("/patchstatus/deviceevents"))
                            body = "{\"Anchor\":\"2024-01-02T00:00:00Z\",\"Values\":[{\"DeviceGuid\":\"" + Device + "\",\"UpdateGuid\":\"" + P1 + "\",\"EventID\":183},"
                                + "{\"DeviceGuid\":\"" + Device + "\",\"UpdateGuid\":\"" + P2 + "\",\"EventID\":183}]}";
                        else if (path.EndsWith("/devices/all"))
                            body = "[{\"DeviceGuid\":\"" + Device + "\",\"TargetGroupGuid\":\"" + Guid.Empty + "\",\"LastReportedStatusTime\":\"2024-01-01T10:00:00Z\"}]";
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener is closed.
                }
            }) { IsBackground = true }.Start();
            OMCommonDataProvider.SetValueInMWConfig("MwusUrl", url);
            OMCommonDataProvider.SetValueInMWConfig("MwusApiKey", "key");
        }

        [Fact]
        public void CustomFieldOptions_ComeFromTheUpdateServer()
        {
            StartMwus();

            PatchAgentFactory.Instance().SynchronizeMetaData();

            Assert.Equal("Security Updates", PatchAgentFactory.Instance().PatchClassifications.Single().Title);
        }

        [Fact]
        public void ASMPatchDataNow_SendsTheDevicesPatchEventsByBulletin()
        {
            StartMwus();
            string metadata = Path.Combine(dir, "windows.db");
            using (var conn = new SQLiteConnection("Data Source=" + metadata))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "create table PatchDetail (Guid text, BulletinId text, Notification text, Severity text, IsDownloadable int);"
                    + "insert into PatchDetail values (@p1, 'MS24-001', null, 'Critical', 1), (@p2, 'MS24-002', null, 'Low', 0)";
                cmd.Parameters.AddWithValue("@p1", P1.ToString());
                cmd.Parameters.AddWithValue("@p2", P2.ToString());
                cmd.ExecuteNonQuery();
            }
            string config = Path.Combine(dir, "metadata.json");
            File.WriteAllText(config, "{\"WindowsPatchDataDbFileLocation\":\"" + metadata + "\"}");
            Utils.WriteRegistryValue(@"SOFTWARE\Obsavio MSP\Managed Workplace\MW.ASM.NanoserviceHost\MW.ASM.IVNT.Metadata.UpdateOrchestrator", "configLocation", config);
            DataSet sent = null;
            ASMPatchStatusReportManager.SendToServiceCenter = report => sent = report;
            try
            {
                Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport.Entry.Main();
                Assert.True(ASMPatchStatusReportManager.Instance().IsInitialized);

                ASMPatchStatusReportManager.Instance().SendASMPatchDataToSCNow();
                Assert.Equal("ASMPatchData", sent.DataSetName);
                DataRow status = sent.Tables["PatchStatus"].Rows.Cast<DataRow>().Single();
                Assert.Equal("MS24-001", status["BulletinID"]);
                Assert.Equal(P1, status["PatchUID"]);
                Assert.Equal(1, status["Severity"]);
                Assert.Equal(Device, sent.Tables["DeviceLastReportedStatusTime"].Rows[0]["DeviceGuid"]);

                ASMPatchStatusReportManager.Instance().SendASMPatchDeviceDataToSCNow();
                Assert.Equal("ASMPatchDeviceData", sent.DataSetName);
                Assert.Equal(1, sent.Tables["DeviceStatus"].Rows.Count);
            }
            finally
            {
                ASMPatchStatusReportManager.SendToServiceCenter = null;
                ASMPatchStatusReportManager.Instance().OnStop();
            }
        }

        [Fact]
        public void PTBSCheck_ComparesTheInstalledPatchToolsWithTheOfferedVersion()
        {
            Utils.WriteRegistryValue(@"SOFTWARE\Obsavio MSP\Managed Workplace\PTBS", "Version", "1.0.5");
            Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS.Entry.Main();

            OMCommonDataProvider.SetValueInMWConfig("PTBSLatestVersion", "1.2");
            PTBSManager.Instance().TriggerPTBSSelfUpgradeCheck();
            Assert.True(PTBSManager.Instance().UpgradeRequired);

            OMCommonDataProvider.SetValueInMWConfig("PTBSLatestVersion", "1.0.5");
            PTBSManager.Instance().TriggerPTBSSelfUpgradeCheck();
            Assert.False(PTBSManager.Instance().UpgradeRequired);
        }
    }
}
