/*
 * A monitor that is polled with a context and can be reconfigured through a dictionary of
 * string-keyed values.
 */
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
    public interface IPollingMonitor
    {
        void Poll(IMonitoringContext monitoringContext);

        void Update(Dictionary<string, object> keyValuePairs);
    }
}
