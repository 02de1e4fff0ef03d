using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net;
using LANRITOR.ExpertSystem.Monitoring.Plugin;
using LANRITOR.PluginManagement.Monitoring.HostSideAdapters;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring;
using Monitor = Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Monitor;
using Contracts = LANRITOR.PluginManagement.Monitoring.Contracts;
using HostView = LANRITOR.PluginManagement.Monitoring.HostView;

namespace Midalin.MW.OM.MWExpertSystem.Business.PluginManagement
{
    public static class Entry
    {
        public static void Main()
        {
            PluginManager.LoadPlugins();
        }
    }

    /// <summary>
    /// The host of the monitoring plug-ins: each folder under Plugins (beside the service) holds one
    /// plug-in with its add-in side of the pipeline, and runs in its own AppDomain; the host talks to
    /// it through the host side adapters and gives it the host contexts (device, WMI, SNMP, logger).
    /// </summary>
    public static class PluginManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PluginManager));
        private static readonly Dictionary<string, LoadedPlugin> plugins = new Dictionary<string, LoadedPlugin>(StringComparer.OrdinalIgnoreCase);
        private static int lastMonitorID;

        /// <summary>
        /// True while the plug-ins' app domains are being unloaded.
        /// </summary>
        public static bool StoppingPlugins { get; private set; }

        public static string PluginsFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"); }
        }

        public static void InitializeHostService()
        {
            MonitoringService.Instance.Stopped -= OnMonitoringStopped;
            MonitoringService.Instance.Stopped += OnMonitoringStopped;
            logger.Info("Plug-in host service initialized");
        }

        private static void OnMonitoringStopped(object sender, EventArgs e)
        {
            UnloadPlugins();
        }

        public static void LoadPlugins()
        {
            if (!Directory.Exists(PluginsFolder))
            {
                return;
            }
            foreach (string folder in Directory.GetDirectories(PluginsFolder))
            {
                string name = Path.GetFileName(folder);
                lock (plugins)
                {
                    if (plugins.ContainsKey(name))
                    {
                        continue;
                    }
                }
                try
                {
                    LoadedPlugin plugin = new LoadedPlugin(name, folder);
                    lock (plugins)
                    {
                        plugins[name] = plugin;
                    }
                    logger.Info("Plug-in " + name + " loaded");
                }
                catch (Exception ex)
                {
                    logger.Error("Plug-in " + name + " could not be loaded", ex);
                }
            }
        }

        /// <summary>
        /// Has the plug-in make a polling monitor of the given type for the device, hands it the
        /// monitor's settings and gives it to the monitoring service, which polls it on schedule.
        /// </summary>
        public static PluginPollingMonitor CreatePollingMonitor(string pluginName, Guid deviceGuid, string monitorType,
            TimeSpan pollingInterval, TimeSpan startDelayInterval, Dictionary<string, object> settings)
        {
            LoadedPlugin plugin;
            lock (plugins)
            {
                if (!plugins.TryGetValue(pluginName, out plugin))
                {
                    throw new ArgumentException("Plug-in " + pluginName + " is not loaded", "pluginName");
                }
            }
            HostView.IPollingMonitor pollingMonitor = plugin.Extension.CreatePollingMonitorForDevice(new HostView.Device { DeviceGuid = deviceGuid }, monitorType);
            pollingMonitor.Update(settings);
            PluginPollingMonitor monitor = new PluginPollingMonitor(pluginName, monitorType, pollingMonitor)
            {
                MonitorID = Interlocked.Increment(ref lastMonitorID),
                MonitoredObject = new MonitoredObject { MonitoredObjectGuid = deviceGuid },
                Device = HostMonitoringContext.FindDevice(deviceGuid),
                PollingInterval = pollingInterval,
                StartDelayInterval = startDelayInterval
            };
            MonitoringService.Instance.AddMonitor(monitor);
            return monitor;
        }

        public static void UnloadPlugins()
        {
            StoppingPlugins = true;
            try
            {
                foreach (Monitor monitor in MonitorRepository.Instance.GetMonitors(typeof(PluginPollingMonitor)))
                {
                    MonitorRepository.Instance.Remove(monitor);
                }
                lock (plugins)
                {
                    foreach (LoadedPlugin plugin in plugins.Values)
                    {
                        try
                        {
                            AppDomain.Unload(plugin.Domain);
                            logger.Info("Plug-in " + plugin.Name + " unloaded");
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Plug-in " + plugin.Name + " could not be unloaded", ex);
                        }
                    }
                    plugins.Clear();
                }
            }
            finally
            {
                StoppingPlugins = false;
            }
        }

        private class LoadedPlugin
        {
            public readonly string Name;
            public readonly AppDomain Domain;
            public readonly HostView.IMonitoringExtention Extension;

            public LoadedPlugin(string name, string folder)
            {
                Name = name;
                Domain = AppDomain.CreateDomain("Plugin " + name, null, new AppDomainSetup { ApplicationBase = folder });
                try
                {
                    PluginLoader loader = (PluginLoader)Domain.CreateInstanceFromAndUnwrap(typeof(PluginLoader).Assembly.Location, typeof(PluginLoader).FullName);
                    Extension = new MonitoringExtentionAdapter(loader.Load());
                    Extension.SetLogger(new HostLogger(name));
                    Extension.Initialize(new HostMonitoringContext(name, null));
                }
                catch
                {
                    AppDomain.Unload(Domain);
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Runs in a plug-in's AppDomain: finds the plug-in's extension among the assemblies of the
    /// domain's folder and hands it out through its add-in side adapter.
    /// </summary>
    public class PluginLoader : MarshalByRefObject
    {
        [Obsolete]
        public Contracts.IMonitoringExtention Load()
        {
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                foreach (Type type in types.Where(t => t.IsClass && !t.IsAbstract))
                {
                    if (typeof(LANRITOR.Sdk.Monitoring.IMonitoringExtention).IsAssignableFrom(type))
                    {
                        return (Contracts.IMonitoringExtention)Activator.CreateInstance(
                            typeof(LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2.MonitoringExtentionAdapter),
                            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { Activator.CreateInstance(type) }, null);
                    }
                    if (typeof(AddInView.IMonitoringAddIn).IsAssignableFrom(type))
                    {
                        return new LANRITOR.PluginManagement.Monitoring.AddInSideAdapters.IMonitoringAddInViewToContractAddInAdapter(
                            (AddInView.IMonitoringAddIn)Activator.CreateInstance(type));
                    }
                }
            }
            throw new InvalidOperationException("No monitoring extension in " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
