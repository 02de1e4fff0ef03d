/*
 * The host hands the add-in a logger and asks it for a polling monitor for a device and a monitor
 * type name.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [AddInContract]
    public interface IMonitoringExtention : IContract
    {
        /// <summary>
        /// This is marked obsolete, so calls still compile but raise a warning.
        /// </summary>
        [Obsolete]
        void Initialize(IMonitoringContext context);

        IPollingMonitor CreatePollingMonitorForDevice(Device device, String monitorType);

        void SetLogger(ILogger logger);
    }
}
