using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Monitoring;
using LANRITOR.Sdk.Monitoring.Diagnostics;

namespace LANRITOR.Tests.Plugins
{
    /// <summary>
    /// A small monitoring plug-in on the SDK's add-in view: its monitor reports one event per poll,
    /// holding the threshold the host set through Update and the AppDomain it runs in, and logs what it did.
    /// (The add-in view is marked obsolete as an error in the SDK, so a plug-in written on it is marked too.)
    /// </summary>
    [Obsolete]
    public class SampleMonitoringPlugin : IMonitoringExtention
    {
        public PollingMonitor CreatePollingMonitorForDevice(Device device, string monitorType)
        {
            return new SampleMonitor(device);
        }
    }

    [Obsolete]
    public class SampleMonitor : PollingMonitor
    {
        private int _threshold;

        public SampleMonitor(Device device) : base(device)
        {
        }

        public override void Update(Dictionary<string, object> keyValuePairs)
        {
            _threshold = (int)keyValuePairs["Threshold"];
        }

        public override void Poll(IMonitoringContext monitoringContext)
        {
            if (!monitoringContext.IsDeviceUp(Device))
            {
                LogProvider.GetLogger().Log(LogLevel.Warn, "device is down");
                return;
            }
            var sample = new Dictionary<string, object>
            {
                { "Threshold", _threshold },
                { "Domain", AppDomain.CurrentDomain.FriendlyName }
            };
            monitoringContext.CreateEvent(Device, "SampleValue", sample, DateTime.UtcNow);
            LogProvider.GetLogger().Log(LogLevel.Info, "reported SampleValue " + _threshold);
        }
    }
}
