using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;

namespace AddInView
{
    /// <summary>
    /// Functions to be implemented by monitoring add-ins.
    /// </summary>
    [AddInBase]
    public interface IMonitoringAddIn
    {
        /// <summary>
        /// Performs initialization that needs to occur once for all invocations of the plug-in.
        /// </summary>
        /// <param name="context">The runtime context.</param>
        void Initialize(IApplicationContext context);

        /// <summary>
        /// Creates a polling monitor for a device.
        /// </summary>
        /// <param name="monitoredObjectGuid">Guid of the device to monitor.</param>
        /// <param name="monitorType">type of monitor to create.</param>
        /// <returns> the created polling monitor.</returns>
        IPollingMonitor CreatePollingMonitor(Guid monitoredObjectGuid, string monitorType);

        /// <returns>
        /// Plugin version as configured in the PluginInfo.xml.
        /// </returns>
        Version GetVersion();

        /// <returns>
        /// Returns plugin type name as provided in PluginInfo.xml.
        /// </returns>
        string GetPluginTypeName();

        /// <returns>
        /// List of monitor names supported by this plugin.
        /// </returns>
        List<string> GetSupportedMonitorTypes();
    }
}
