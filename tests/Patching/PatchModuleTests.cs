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
    /// driving LGPEdit.exe and SynoTia.exe, the custom field options from the update server
    /// stand-in, and the PTBS check.
    /// </summary>
    [Collection("MWData database")]
    public class PatchModuleTests : IDisposable
    {
        const string WU = @"Software\Policies\Microsoft\Windows\WindowsUpdate";
        const string RebootKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        static readonly Guid Device = Guid.NewGuid();

        readonly string dir = ProgramRunner.NewDir();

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

        [Fact]
        public void CustomFieldOptions_ComeFromTheUpdateServer()
        {
            using (new UpdateServerProcess(dir, new { Classifications = new[] { new { PatchClassificationGuid = Guid.NewGuid(), Title = "Security Updates" } } }))
            {
                PatchAgentFactory.Instance().SynchronizeMetaData();
            }

            Assert.Equal("Security Updates", PatchAgentFactory.Instance().PatchClassifications.Single().Title);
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
