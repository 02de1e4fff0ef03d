using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Core;
using LANRITOR.Communication.Wcf;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.PerformanceCounter;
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

        // Run by the service's command 142: a CPU monitor and a monitor of the sample plug-in for the device.
        private const string Monitors = @"using System; using System.Collections.Generic;
using LANRITOR.ExpertSystem.Factories; using Midalin.MW.OM.MWExpertSystem.Business.Monitoring;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter; using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
public class RunCSharp { public static void Run() {
    Guid device = new Guid(""DEVICE"");
    MonitoringService.Instance.AddMonitor(new PerformanceCounterMonitor { MonitorID = 1, CounterID = 7, Device = new Device { DeviceID = 12, DeviceGuid = device },
        MonitoredObject = new MonitoredObject { MonitoredObjectGuid = device }, PollingInterval = TimeSpan.FromHours(1), StartDelayInterval = TimeSpan.Zero,
        Counter = new System.Diagnostics.PerformanceCounter(""Processor"", ""% Processor Time"", ""_Total"", true) });
    PluginManager.CreatePollingMonitor(""Sample"", device, ""SampleValue"", TimeSpan.FromHours(1), TimeSpan.Zero, new Dictionary<string, object> { { ""Threshold"", 7 } });
} }";

        [Fact]
        public void OnARegisteredSiteItStartsItsModules_WhoseDataAndCommandsGoThroughTheServiceCenter()
        {
            string site = ServiceProcess.NewSite(), sc = ProgramRunner.NewDir();
            Guid siteGuid = Guid.NewGuid(), device = Guid.NewGuid();
            CreateDatabase(Path.Combine(site, "MWData.sdf"), "Registered", "true", "InstallationID", siteGuid.ToString(), "CustomerGuid", Guid.NewGuid().ToString());
            using (var connection = new SqlCeConnection("Data Source=" + Path.Combine(site, "MWData.sdf")))
            {
                connection.Open();
                foreach (string statement in new[] { File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "S1.sql")).Split(new[] { "\n" }, 2, StringSplitOptions.None)[1],
                    "INSERT INTO AlertRule (AlertRuleID, AlertID, AlertTypeID) VALUES (5, 50, 3)",
                    "INSERT INTO AlertRuleAttribute (AlertRuleID, AlertAttributeTypeID, Name, Value, DataType) VALUES (5, 1, 'SampleValue', '0', 'Double')",
                    "INSERT INTO DiscoveryDevice (DeviceGuid) VALUES (@device)",
                    "INSERT INTO DiscoveryIpAddress (Address, IsLocalIP, IsGatewareAddress, IsInLocalSubnet, DeviceGuid, IcmpStatus) VALUES ('127.0.0.1', 1, 0, 1, @device, 1)" })
                {
                    using (var command = new SqlCeCommand(statement, connection)) { command.Parameters.AddWithValue("@device", device.ToString()); command.ExecuteNonQuery(); }
                }
            }
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ServiceProcess.InstallBin(site, "http://127.0.0.1:" + (port + 1) + "/scmessaging/");
            LANRITOR.Tests.Plugins.PluginHostTests.InstallSample(Path.Combine(site, "bin", "Plugins"));
            File.WriteAllText(Path.Combine(site, "bin", "CSharpCode.cs"), Monitors.Replace("DEVICE", device.ToString()));
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            using (var standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + sc + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    for (string line; (line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening");) { }
                    using (var service = new ServiceProcess(site))
                    {
                        Assert.True(service.WaitFor("Manager: running"), service.Output);
                        string output = service.Output;
                        Assert.True(output.IndexOf("DB connection OK") < output.IndexOf("WatchMwData started"), output);
                        Assert.True(output.IndexOf("WatchMwData started") < output.IndexOf("OM is registered"), output);
                        Assert.DoesNotContain("Retrying", output);
                        Assert.DoesNotContain("can't find LANRITOR bin directory", output);
                        Assert.True(service.WaitFor("Premium remote control module loaded"), service.Output);

                        // Idle, the service uses next to no CPU.
                        Thread.Sleep(3000);
                        TimeSpan cpu = service.ProcessorTime;
                        Thread.Sleep(5000);
                        Assert.True(service.ProcessorTime - cpu < TimeSpan.FromMilliseconds(250), (service.ProcessorTime - cpu).ToString());

                        // A deployment command queued at the central server reaches its module with remote control's poller running.
                        var s1 = new ServiceModuleCommand { OMGuid = siteGuid, Command = TextBasedOMCommands.InstallSentinelOne,
                            Args = new Dictionary<string, string> { { "DeviceGuid", device.ToString() }, { "RegistrationToken", "tok" }, { "DeploymentStatus", "1" } } };
                        new ChannelFactory<IOMCommandServiceV6>(new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None },
                            new EndpointAddress("http://127.0.0.1:" + (port + 1) + "/scmessaging/OMCommand.svc?SiteGuid=" + siteGuid)).CreateChannel().RunCommand(s1);
                        string result = Path.Combine(sc, "CommandResults", siteGuid.ToString(), s1.CommandGuid + ".bin");
                        for (int i = 0; i < 150 && !File.Exists(result); i++) Thread.Sleep(100);
                        Assert.True(File.Exists(result), service.Output);
                        Assert.Null(((DefaultFastCommandResult)new BinarySerializer().DeSerialize(File.ReadAllBytes(result))).Exception);

                        service.Send(((int)LightAgentConstants.Command.RunCSharpCode).ToString());
                        Assert.True(service.WaitFor("reported SampleValue 7"), service.Output);
                        service.Send(((int)LightAgentConstants.Command.ForceFlushAndSendAllData).ToString());
                        Assert.True(service.WaitFor("Flushing Buffers and SendAllData End"), service.Output);
                        List<object> sent = Directory.GetFiles(Path.Combine(sc, "Transmission", siteGuid.ToString())).Select(f => new BinarySerializer().DeSerialize(File.ReadAllBytes(f))).ToList();
                        Assert.Equal(device + " InstallPending", sent.OfType<SentinelOneCommandData>().Select(d => d.DeviceGuid + " " + d.DeploymentStatus).Single());
                        PerformanceCounterDataPoint cpuPoint = sent.OfType<PerformanceCounterDataCommandData>().Single().PerformanceCounterDataPoints.Single();
                        Assert.Equal(device + " 7", cpuPoint.DeviceGuid + " " + cpuPoint.CounterID);
                        DataSet alert = sent.OfType<DataSet>().Single();
                        Assert.Equal("50 12 5", alert.Tables["Alert"].Rows[0]["AlertID"] + " " + alert.Tables["Alert"].Rows[0]["ObjectID"] + " " + alert.Tables[1].Rows[0]["AlertRuleID"]);
                        Assert.Equal("SampleValue", sent.OfType<SdkEventCommandData>().Single().SdkEvents.Single().SdkEventTypeName);
                    }
                }
                finally
                {
                    standIn.Kill();
                }
            }
        }

        [Fact]
        public void ThePatchAgentRunsTheToolsOfThePlainBuild_AndRetriesAFailedPolicyOn137()
        {
            string site = ServiceProcess.NewSite(), bin = Path.Combine(site, "bin");
            var tfm = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string build = Path.Combine(tfm.Parent.Parent.Parent.Parent.FullName, "MWExpertSystem", "bin", tfm.Parent.Name, tfm.Name);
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

        // Run by command 142: a counter monitor without device and counter and a plug-in monitor whose poll throws, due in an hour.
        private const string FailingMonitors = @"using System; using Midalin.MW.OM.MWExpertSystem.Business.Monitoring; using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter;
using LANRITOR.PluginManagement.Monitoring.HostView; public class Fails : IPollingMonitor { public void Poll(IMonitoringContext c) { throw new InvalidOperationException(); } public void Update(System.Collections.Generic.Dictionary<string, object> s) { } }
public class RunCSharp { public static void Run() {
    TimeSpan hour = TimeSpan.FromHours(1);
    MonitoringService.Instance.AddMonitor(new PerformanceCounterMonitor { MonitorID = 1, PollingInterval = hour, StartDelayInterval = hour });
    MonitoringService.Instance.AddMonitor(new LANRITOR.ExpertSystem.Monitoring.Plugin.PluginPollingMonitor(""Fails"", """", new Fails()) { MonitorID = 2, PollingInterval = hour, StartDelayInterval = hour });
} }";

        [Fact]
        public void FailedPollsAndReportAskedForByCommandsAreLogged_AndTheServiceGoesOn()
        {
            string site = ServiceProcess.NewSite();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            CreateDatabase(Path.Combine(site, "MWData.sdf"), "Registered", "true", "InstallationID", Guid.NewGuid().ToString(), "CustomerGuid", Guid.NewGuid().ToString(), "MwusUrl", closed);
            ServiceProcess.InstallBin(site, closed + "scmessaging/");
            File.WriteAllText(Path.Combine(site, "bin", "CSharpCode.cs"), FailingMonitors);
            using (var service = new ServiceProcess(site))
            {
                Assert.True(service.WaitFor("Manager: running"), service.Output);
                foreach (LightAgentConstants.Command command in new[] { LightAgentConstants.Command.RunCSharpCode, LightAgentConstants.Command.CheckPluginMonitors,
                    LightAgentConstants.Command.CheckPerfCountersNow, LightAgentConstants.Command.ASMPatchStatusReportToSC, LightAgentConstants.Command.ASMPatchAgentDataReportToSC,
                    LightAgentConstants.Command.Probe })   // monitors, plug-in and counter polls, ASM patch and device data, probe
                    service.Send(((int)command).ToString());
                Assert.True(service.WaitFor("License valid"), service.Output);
                Assert.Contains("Poll of monitor 2 failed", service.Output);
                Assert.Contains("Poll of monitor 1 failed", service.Output);
                Assert.Contains("ASM patch data report failed", service.Output);
                Assert.Contains("ASM patch device data report failed", service.Output);
                service.Send("stop");
                Assert.True(service.WaitForExit(), service.Output);
                Assert.Equal(0, service.ExitCode);
            }
        }
    }
}
