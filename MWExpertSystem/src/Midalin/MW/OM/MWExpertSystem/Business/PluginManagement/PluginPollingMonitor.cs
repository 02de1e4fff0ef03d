using System;
using System.Collections.Generic;
using LANRITOR.Common;
using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
using HostView = LANRITOR.PluginManagement.Monitoring.HostView;

namespace LANRITOR.ExpertSystem.Monitoring.Plugin
{
    /// <summary>
    /// A monitor that a plug-in made for a device: each poll runs the plug-in's monitor, and the
    /// events it creates in the poll are the monitor's results until the next poll.
    /// </summary>
    public class PluginPollingMonitor : Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PollingMonitor
    {
        private readonly HostView.IPollingMonitor pluginMonitor;
        private readonly HostMonitoringContext context;
        private readonly List<SdkEventDTO> results = new List<SdkEventDTO>();

        public PluginPollingMonitor(string pluginName, string monitorType, HostView.IPollingMonitor pluginMonitor)
        {
            PluginName = pluginName;
            MonitorType = monitorType;
            this.pluginMonitor = pluginMonitor;
            context = new HostMonitoringContext(pluginName, this);
        }

        public string PluginName { get; private set; }

        public string MonitorType { get; private set; }

        public DateTime? LastPollTime { get; private set; }

        public List<SdkEventDTO> Results
        {
            get
            {
                lock (results)
                {
                    return new List<SdkEventDTO>(results);
                }
            }
        }

        internal void AddResult(SdkEventDTO result)
        {
            lock (results)
            {
                results.Add(result);
            }
        }

        protected override void Poll()
        {
            lock (results)
            {
                results.Clear();
            }
            pluginMonitor.Poll(context);
            LastPollTime = DateTime.Now;
        }
    }
}
