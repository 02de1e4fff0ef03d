using System;
using System.Collections.Generic;
using log4net;
using LANRITOR.ExpertSystem.Factories;

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring
{
    public static class Entry
    {
        public static void Main()
        {
            MonitoringService.Instance.Start();
        }
    }

    public enum MWComponentType
    {
        BackendMonitor = 1
    }

    /// <summary>
    /// Runs the site's monitors; the monitors themselves are joined by the monitoring module.
    /// </summary>
    public class MonitoringService
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MonitoringService));

        public static readonly MonitoringService Instance = new MonitoringService();

        public void Start()
        {
            logger.Info("Monitoring service started");
        }

        public void Stop()
        {
            logger.Info("Monitoring service stopped");
        }
    }

    public class MonitorRepository
    {
        public static readonly MonitorRepository Instance = new MonitorRepository();

        private readonly List<Monitor> monitors = new List<Monitor>();

        public List<Monitor> GetMonitors(Type monitorType)
        {
            lock (monitors)
            {
                return monitors.FindAll(monitorType.IsInstanceOfType);
            }
        }

        public List<Monitor> GetMonitors(int componentType)
        {
            lock (monitors)
            {
                return monitors.FindAll(m => m.ComponentType == componentType);
            }
        }
    }

    public class MonitoredObject
    {
        public Guid MonitoredObjectGuid { get; set; }
    }

    public abstract class Monitor
    {
        public int MonitorID { get; set; }
        public int ComponentType { get; set; }
        public MonitoredObject MonitoredObject { get; set; }
        public Device Device { get; set; }
        public TimeSpan PollingInterval { get; set; }
        public TimeSpan? StartDelayInterval { get; set; }
        public DateTime ExpectedNextPollTime { get; set; }
    }

    public abstract class PollingMonitor : Monitor
    {
        public abstract void PollNow();
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.SnmpCounter
{
    public abstract class SnmpCounterMonitor : PollingMonitor
    {
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter
{
    public abstract class PerformanceCounterMonitor : PollingMonitor
    {
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Asset
{
    public abstract class AssetMonitor : PollingMonitor
    {
    }
}

namespace LANRITOR.ExpertSystem.Monitoring.Plugin
{
    public abstract class PluginPollingMonitor : Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PollingMonitor
    {
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PluginMonitor
{
    /// <summary>
    /// The older plug-in host (separate plug-in processes); it belongs to the plug-in module.
    /// </summary>
    public class PlugInManager_Legacy : ModuleManager<PlugInManager_Legacy>
    {
        public void CheckPluginPorcessesForReboot()
        {
            Requested("check of plug-in processes for reboot");
        }

        public void Refresh()
        {
            Requested("refresh of plug-ins");
        }
    }
}
