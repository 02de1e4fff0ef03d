/*
 * Is a per-device monitor: Poll is given the context to query and report through, and Update takes
 * a string-keyed value map.
 */
using System;
using System.AddIn.Contract;
using System.Collections.Generic;
using System.AddIn.Pipeline;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public interface IPollingMonitor : IContract
    {
        void Poll(IMonitoringContext monitoringContext);

        void Update(Dictionary<String, Object> keyValuePairs);
    }
}
