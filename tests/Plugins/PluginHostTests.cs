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
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PluginMonitor;
using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
using Xunit;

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
            "LANRITOR.PluginManagement.Monitoring.HostView.dll"
        };

        private readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly MemoryAppender memory = new MemoryAppender();

        public PluginHostTests()
        {
            string folder = Path.Combine(PluginManager.PluginsFolder, "Sample");
            Directory.CreateDirectory(folder);
            foreach (string file in AddInSide)
            {
                Link(file, Path.Combine(folder, file));
            }
            Link("LANRITOR.Tests.dll", Path.Combine(PluginManager.PluginsFolder, "LANRITOR.Tests.dll"));
            BasicConfigurator.Configure(memory);
        }

        /// <summary>
        /// The plug-in's files are links to the test's own: Mono shares an assembly's image, and the
        /// images it refers to, between the app domains of the process, so a second file of the same
        /// assembly would give later domains two different copies of its types.
        /// </summary>
        private void Link(string file, string link)
        {
            using (var ln = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ln", "-sf \"" + Path.Combine(bin, file) + "\" \"" + link + "\"") { UseShellExecute = false }))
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
            Assert.ThrowsAny<Exception>(() => monitor.PollNow());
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
    }
}
