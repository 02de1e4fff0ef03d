using System;
using System.AddIn.Pipeline;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// A legacy monitoring extension that creates polling monitors for devices.
    /// </summary>
    [AddInBase]
    [Obsolete("This interface is no longer supported", true)]
    public interface IMonitoringExtention
    {
        /// <summary>
        /// Creates a polling monitor for the specified device.
        /// </summary>
        /// <param name="device">The device to monitor.</param>
        /// <param name="monitorType">The type of monitor to create.</param>
        /// <returns>The created <see cref="PollingMonitor"/> instance.</returns>
        PollingMonitor CreatePollingMonitorForDevice(Device device, string monitorType);
    }
}
