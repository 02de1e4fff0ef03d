using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.ExpertSystem.Monitoring.Plugin;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Asset;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PluginMonitor;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.SnmpCounter;
using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Xunit;
using Monitor = Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Monitor;
using Command = Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework.LightAgentConstants.Command;

namespace LANRITOR.Tests.Plugins
{
    /// <summary>
    /// The service's plug-in host, started as the service starts it: the sample plug-in sits in its
    /// own folder under Plugins with the add-in side of the pipeline, the facade plug-ins sit in the
    /// Plugins folder itself.
    /// </summary>
    public class PluginHostTests : IDisposable
    {
        private static readonly string[] AddInSide =
        {
            "LANRITOR.Tests.dll", "LANRITOR.Sdk.Monitoring.dll", "LANRITOR.Sdk.dll", "SystemAddIn.dll",
            "LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2.dll", "LANRITOR.PluginManagement.Monitoring.Contracts.dll",
            "LANRITOR.PluginManagement.Monitoring.HostView.dll",
            // the test assembly holds the facade plug-in too, whose facade types must resolve in every domain
            "LANRITOR.PluginManagement.Facade.dll",
            // and the test classes, whose bases and interfaces must resolve here too: Mono keeps a type
            // that fails to load in one domain failed in all, and the service's facade scan meets them
            "xunit.core.dll", "OMDesktop.exe"
        };

        private readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly MemoryAppender memory = new MemoryAppender();

        public PluginHostTests()
        {
            InstallSample(PluginManager.PluginsFolder);
            Link("LANRITOR.Tests.dll", Path.Combine(PluginManager.PluginsFolder, "LANRITOR.Tests.dll"));
            BasicConfigurator.Configure(memory);
        }

        /// <summary>The sample plug-in in its folder under the service's Plugins folder.</summary>
        internal static void InstallSample(string pluginsFolder)
        {
            string folder = Path.Combine(pluginsFolder, "Sample");
            Directory.CreateDirectory(folder);
            foreach (string file in AddInSide)
            {
                Link(file, Path.Combine(folder, file));
            }
        }

        /// <summary>
        /// The plug-in's files are links to the test's own: Mono shares an assembly's image, and the
        /// images it refers to, between the app domains of the process, so a second file of the same
        /// assembly would give later domains two different copies of its types.
        /// </summary>
        private static void Link(string file, string link)
        {
            using (var ln = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ln", "-sf \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file) + "\" \"" + link + "\"") { UseShellExecute = false }))
            {
                ln.WaitForExit();
            }
        }

        public void Dispose()
        {
            ((Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(memory);
            Devices().Clear();
            typeof(DeviceFactory).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DeviceFactory.Instance(), false);
            Directory.Delete(PluginManager.PluginsFolder, true);
            // the plug-in's events wait in the service's buffer for a send: none here, so they go, not to a later test
            Midalin.MW.OM.MWExpertSystem.Business.Sdk.SdkEventsBuffer.Instance.Flush();
        }

        private static List<Device> Devices()
        {
            // Seeded in place of a discovery scan; marked loaded so that the factory does not read the store.
            typeof(DeviceFactory).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DeviceFactory.Instance(), true);
            return (List<Device>)typeof(DeviceFactory).GetField("devices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DeviceFactory.Instance());
        }

        [Fact]
        public void PluginMonitorIsPolledOnScheduleReportsToTheHostAndStopsWithTheService()
        {
            Guid deviceGuid = Guid.NewGuid();
            Devices().Add(new Device { DeviceGuid = deviceGuid, DeviceID = 5, IsUp = true, BestIP = new DeviceIP { IPString = "127.0.0.1" } });
            PluginManager.InitializeHostService();
            Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.PluginManagement.Entry.Main();

            PluginPollingMonitor monitor = PluginManager.CreatePollingMonitor("Sample", deviceGuid, "SampleValue",
                TimeSpan.FromMilliseconds(200), TimeSpan.FromMilliseconds(100), new Dictionary<string, object> { { "Threshold", 7 } });
            Assert.Same(monitor, Assert.Single(MonitorRepository.Instance.GetMonitors(typeof(PluginPollingMonitor))));
            for (int i = 0; i < 100 && monitor.Results.Count == 0; i++)
            {
                Thread.Sleep(100);
            }

            var result = Assert.Single(monitor.Results);
            Assert.Equal("SampleValue", result.SdkEventTypeName);
            Assert.Equal(deviceGuid, result.DeviceGuid);
            Assert.Equal(7, result.Attributes.Single(a => a.SdkEventAttributeTypeName == "Threshold").Value);
            Assert.Equal("Plugin Sample", result.Attributes.Single(a => a.SdkEventAttributeTypeName == "Domain").Value);
            Assert.Contains(memory.GetEvents(), e => e.LoggerName == "Plugin.Sample" && e.RenderedMessage == "reported SampleValue 7");

            MonitoringService.Instance.Stop();

            Assert.Empty(MonitorRepository.Instance.GetMonitors(typeof(PluginPollingMonitor)));
            monitor.PollNow();
            Assert.Contains(memory.GetEvents(), e => e.RenderedMessage == "Poll of monitor " + monitor.MonitorID + " failed");
        }

        [Fact]
        public void FacadePluginRegistersItsCommandsWhichRunByName()
        {
            string config = Path.Combine(Path.GetTempPath(), "MWExpertSystem-" + Guid.NewGuid().ToString("N") + ".config");
            using (Stream resource = typeof(PluginManager).Assembly.GetManifestResourceStream("MWExpertSystem.exe.config"))
            using (Stream file = File.Create(config))
            {
                resource.CopyTo(file);
            }
            AppDomain service = AppDomain.CreateDomain("Service", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config });
            try
            {
                string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                var legacy = (LegacyHost)service.CreateInstanceAndUnwrap(typeof(LegacyHost).Assembly.FullName, typeof(LegacyHost).FullName);

                Assert.Null(legacy.StartAndRun("No.Such.Command", output));
                Assert.Equal(typeof(WriteFileCommand).FullName, legacy.StartAndRun(typeof(WriteFileCommand).FullName, output));
                Assert.Equal("run by the service", File.ReadAllText(output));
                File.Delete(output);
            }
            finally
            {
                AppDomain.Unload(service);
                File.Delete(config);
            }
        }

        /// <summary>
        /// The service's plug-in checks and commands, in a domain that runs on the service's config.
        /// </summary>
        public class LegacyHost : MarshalByRefObject
        {
            public string StartAndRun(string command, string output)
            {
                PlugInManager_Legacy.Instance().CheckPluginPorcessesForReboot();
                Type type = PlugInManager_Legacy.Instance().FindCommand(command);
                if (type == null)
                {
                    return null;
                }
                PlugInManager_Legacy.Instance().RunCommand(command, new WriteFileCommandData { Path = output, Text = "run by the service" });
                return type.FullName;
            }
        }

        /// <summary>
        /// The service's custom commands, as Program's console service hands them to it.
        /// </summary>
        private class CommandedService : global::MWExpertSystem.Main
        {
            public void Send(Command command)
            {
                OnCustomCommand((int)command);
            }
        }

        // The engine's asset and SNMP counter monitors have no concrete class in the project;
        // these, and a performance counter monitor without its counter, count the polls the commands ask for.
        private class CounterMonitor : PerformanceCounterMonitor
        {
            public int Polls;
            protected override void Poll() { Polls++; }
        }

        private class TestAssetMonitor : AssetMonitor
        {
            protected override void Poll() { }
        }

        private class TestSnmpMonitor : SnmpCounterMonitor
        {
            protected override void Poll() { }
        }

        [Fact]
        public void CustomCommandsPollPluginAndCounterMonitorsNowAndDumpTheMonitors()
        {
            Guid deviceGuid = Guid.NewGuid();
            Devices().Add(new Device { DeviceGuid = deviceGuid, DeviceID = 5, IsUp = true, BestIP = new DeviceIP { IPString = "127.0.0.1" } });
            PluginManager.InitializeHostService();
            Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.PluginManagement.Entry.Main();
            TimeSpan hour = TimeSpan.FromHours(1);
            PluginPollingMonitor plugin = PluginManager.CreatePollingMonitor("Sample", deviceGuid, "SampleValue", hour, hour, new Dictionary<string, object> { { "Threshold", 3 } });
            Guid counterGuid = Guid.NewGuid();
            Monitor[] monitors =
            {
                new CounterMonitor { MonitorID = 41, MonitoredObject = new MonitoredObject { MonitoredObjectGuid = counterGuid }, PollingInterval = TimeSpan.FromMinutes(1), StartDelayInterval = TimeSpan.FromHours(2) },
                new CounterMonitor { MonitorID = 42, MonitoredObject = new MonitoredObject { MonitoredObjectGuid = counterGuid }, PollingInterval = TimeSpan.FromMinutes(1), StartDelayInterval = hour },
                new TestAssetMonitor { MonitorID = 43, Device = Devices().Last(), PollingInterval = TimeSpan.FromMinutes(2), StartDelayInterval = hour },
                new TestSnmpMonitor { MonitorID = 44, MonitoredObject = new MonitoredObject { MonitoredObjectGuid = deviceGuid }, PollingInterval = TimeSpan.FromMinutes(3), StartDelayInterval = hour }
            };
            try
            {
                foreach (Monitor monitor in monitors)
                {
                    MonitoringService.Instance.AddMonitor(monitor);
                }
                var service = new CommandedService();

                service.Send(Command.CheckPluginMonitors);
                Assert.NotNull(plugin.LastPollTime);
                Assert.Equal(3, Assert.Single(plugin.Results).Attributes.Single(a => a.SdkEventAttributeTypeName == "Threshold").Value);

                service.Send(Command.CheckPerfCountersNow);
                Assert.Equal(new[] { 1, 1 }, monitors.OfType<CounterMonitor>().Select(m => m.Polls));

                service.Send(Command.DumpPerformanceCounterScanTimes);
                service.Send(Command.ForceDiscoveryScan);
                List<string> log = memory.GetEvents().Select(e => e.RenderedMessage).ToList();
                int first = log.FindIndex(m => m.StartsWith("42\t" + counterGuid + "\t60\t3600000\t"));
                Assert.True(first >= 0 && log[first + 1].StartsWith("41\t" + counterGuid + "\t60\t7200000\t"), string.Join("\n", log));
                Assert.True(log.Any(m => m.StartsWith("43\t5\t120\t3600000\t")), string.Join("\n", log));
                Assert.True(log.Any(m => m.StartsWith("44\t" + deviceGuid + "\t180\t3600000\t")), string.Join("\n", log));
            }
            finally
            {
                MonitoringService.Instance.Stop();
                foreach (Monitor monitor in monitors)
                {
                    MonitorRepository.Instance.Remove(monitor);
                }
            }
        }

        [Fact]
        public void TheServiceLoadsItsPlugins_RefreshFindsNewFacadePlugins_AndStopUnloadsThem()
        {
            string facade = Path.Combine(PluginManager.PluginsFolder, "LANRITOR.Tests.dll");
            File.Delete(facade);
            string site = LANRITOR.Tests.Service.ServiceProcess.NewSite();
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + Path.Combine(site, "MWData.sdf")).CreateDatabase();
            using (var connection = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + Path.Combine(site, "MWData.sdf")))
            {
                connection.Open();
                string sql = File.ReadAllText(Path.Combine(bin, "Schema", "MWData.sql")) + ";" + File.ReadAllText(Path.Combine(bin, "Schema", "Communication.sql"))
                    + ";INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('Registered', 'true');INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('InstallationID', '" + Guid.NewGuid() + "');INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('CustomerGuid', '" + Guid.NewGuid() + "')";
                foreach (string statement in sql.Split(';').Where(s => s.Trim().Length > 0))
                {
                    using (var command = new System.Data.SqlServerCe.SqlCeCommand(statement, connection)) command.ExecuteNonQuery();
                }
            }
            using (var service = new LANRITOR.Tests.Service.ServiceProcess(site))
            {
                Assert.True(service.WaitFor("Plug-in Sample loaded"), service.Output);
                Assert.True(service.WaitFor("Manager: running"), service.Output);

                Link("LANRITOR.Tests.dll", facade);
                service.Send(((int)Command.RefreshPluginManager).ToString());
                Assert.True(service.WaitFor("Plug-in " + typeof(SampleFacadePlugin).FullName + " loaded"), service.Output);

                service.Send("stop");
                Assert.True(service.WaitForExit(), service.Output);
                string output = service.Output;
                Assert.True(output.IndexOf("Manager: stop and clean up") < output.IndexOf("Plug-in Sample unloaded"), output);
                Assert.True(output.IndexOf("Plug-in Sample unloaded") < output.IndexOf("Stopped all monitoring component"), output);
            }
        }
    }
}
