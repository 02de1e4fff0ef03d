using System;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Xunit;

namespace LANRITOR.Tests.Service
{
    /// <summary>
    /// The service as it runs: MWExpertSystem.exe in console mode on an installed site, started,
    /// sent custom command codes and stopped through its stdin.
    /// </summary>
    public class ServiceStartTests
    {
        private static void CreateDatabase(string file, params string[] mwConfig)
        {
            new SqlCeEngine("Data Source=" + file).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                foreach (string schema in new[] { "MWData.sql", "Communication.sql" })
                {
                    string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", schema));
                    foreach (string statement in sql.Split(';'))
                    {
                        if (statement.Trim().Length > 0)
                        {
                            using (var command = new SqlCeCommand(statement, connection)) command.ExecuteNonQuery();
                        }
                    }
                }
                for (int i = 0; i < mwConfig.Length; i += 2)
                {
                    using (var command = new SqlCeCommand("INSERT INTO [MWConfig] ([Key], [Value]) VALUES (@key, @value)", connection))
                    {
                        command.Parameters.AddWithValue("@key", mwConfig[i]);
                        command.Parameters.AddWithValue("@value", mwConfig[i + 1]);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public void WithoutTheDatabaseItRetries_TakesCommands_AndStops()
        {
            using (var service = new ServiceProcess(ServiceProcess.NewSite()))
            {
                Assert.True(service.WaitFor("MWExpertSystem starting..."), service.Output);
                Assert.True(service.WaitFor("The attempt to connect to the DB on service initialization failed. Retrying in 10 seconds. Attempt count: 1"), service.Output);
                Assert.DoesNotContain("DB connection OK", service.Output);

                service.Send(((int)LightAgentConstants.Command.TraceLogOff).ToString());
                service.Send(((int)LightAgentConstants.Command.Probe).ToString());
                service.Send(((int)LightAgentConstants.Command.LogAllLoggerInstances).ToString());
                Assert.True(service.WaitFor("List all Logger Instances End"), service.Output);
                Assert.Contains("Custom command '130' has been triggered", service.Output);
                Assert.Contains("License valid: False", service.Output);
                Assert.Contains("MWExpertSystem.Main", service.Output.Substring(service.Output.IndexOf("List all Logger Instances Start")));

                service.Send("stop");
                Assert.True(service.WaitForExit(), service.Output);
                Assert.Equal(0, service.ExitCode);
                Assert.Contains("Manager: stop and clean up", service.Output);
                Assert.Contains("Stopped all monitoring component", service.Output);
                Assert.Contains("MWExpertSystem stopped", service.Output);
            }
        }

        [Fact]
        public void OnARegisteredSiteItReachesTheDatabaseAndStartsItsModules()
        {
            string site = ServiceProcess.NewSite();
            CreateDatabase(Path.Combine(site, "MWData.sdf"), "Registered", "true", "InstallationID", Guid.NewGuid().ToString(), "CustomerGuid", Guid.NewGuid().ToString());
            using (var service = new ServiceProcess(site))
            {
                Assert.True(service.WaitFor("Manager: running"), service.Output);
                string output = service.Output;
                Assert.True(output.IndexOf("DB connection OK") < output.IndexOf("WatchMwData started"), output);
                Assert.True(output.IndexOf("WatchMwData started") < output.IndexOf("OM is registered"), output);
                Assert.DoesNotContain("Retrying", output);
                Assert.DoesNotContain("can't find LANRITOR bin directory", output);
            }
        }

        [Fact]
        public void ThePatchAgentRunsTheToolsOfThePlainBuild_AndRetriesAFailedPolicyOn137()
        {
            string site = ServiceProcess.NewSite(), bin = Path.Combine(site, "bin");
            var tfm = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string build = Path.Combine(tfm.Parent.Parent.Parent.Parent.FullName, "012_MWExpertSystem", "bin", tfm.Parent.Name, tfm.Name);
            foreach (string file in Directory.GetFiles(build).Where(f => Path.GetFileName(f) != "LGPEdit.exe"))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            File.WriteAllText(Path.Combine(bin, "updates.txt"), "11111111-1111-1111-1111-111111111111|Update KB1|2099-01-01T00:00:00Z|eula\n");
            string db = Path.Combine(site, "MWData.sdf");
            CreateDatabase(db, "Registered", "true", "InstallationID", Guid.NewGuid().ToString(), "CustomerGuid", Guid.NewGuid().ToString());
            using (var connection = new SqlCeConnection("Data Source=" + db))
            using (var command = new SqlCeCommand("INSERT INTO [PatchAgentConfigurations] VALUES (7, @guid, @policy)", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@guid", Guid.NewGuid());
                command.Parameters.AddWithValue("@policy", "WUServer=http://127.0.0.1:8530\nTargetGroup=Servers\n" + string.Join("=1\n", ("WUStatusServer TargetGroupEnabled ElevateNonAdmins AUOptions "
                    + "AutoInstallMinorUpdates DetectionFrequency DetectionFrequencyEnabled NoAutoUpdate AlwaysAutoRebootAtScheduledTime AlwaysAutoRebootAtScheduledTimeMinutes "
                    + "ScheduledInstallDay ScheduledInstallTime UseWUServer DisableDualScan").Split(' ')) + "=1\nNoAutoRebootWithLoggedOnUsers\nRebootRelaunchTimeoutEnabled\n"
                    + "RebootRelaunchTimeout\nRebootWarningTimeoutEnabled\nRebootWarningTimeout\nRescheduleWaitTimeEnabled\nRescheduleWaitTime");
                command.ExecuteNonQuery();
            }
            try
            {
                using (var service = new ServiceProcess(site, bin))
                {
                    Assert.True(service.WaitFor("Patch data set load failed"), service.Output);   // LGPEdit.exe is not there yet

                    File.Copy(Path.Combine(build, "LGPEdit.exe"), Path.Combine(bin, "LGPEdit.exe"));
                    service.Send(((int)LightAgentConstants.Command.RefresPatchDevices).ToString());
                    Assert.True(service.WaitFor("\"DETECTNOW\" exited 0"), service.Output);
                    Assert.Contains("http://127.0.0.1:8530", File.ReadAllText(Path.Combine(site, "registry", "LocalMachine", "software", "policies", "microsoft", "windows", "windowsupdate", "values.xml")));

                    service.Send(((int)LightAgentConstants.Command.PrintStatePatchAgent).ToString());
                    Assert.True(service.WaitFor("policy applied, reboot not pending, 1 missing updates: Update KB1"), service.Output);
                }
            }
            finally
            {
                Directory.Delete(site, true);   // a copy of the service's folder
            }
        }
    }
}
