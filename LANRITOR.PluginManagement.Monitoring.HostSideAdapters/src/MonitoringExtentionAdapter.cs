/*
 * Host adapter that turns an add-in's IMonitoringExtention contract into the host view the host
 * calls. Context and logger objects passed in by the host are wrapped in contract adapters before
 * they reach the add-in. Monitors that the add-in returns are wrapped in PollingMonitorAdapter.
 */
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    [HostAdapter()]
    public class MonitoringExtentionAdapter : HostView.IMonitoringExtention
    {
        public static HostView.ILogger Logger;
        private IMonitoringExtention _contract;
        private ContractHandle _handle;

        public MonitoringExtentionAdapter(IMonitoringExtention contract)
        {
            this._contract = contract;
            // The ContractHandle holds a lifetime token on the contract, which keeps the add-in
            // side alive for as long as this adapter holds the handle.
            this._handle = new ContractHandle(contract);
        }

        public void Initialize(HostView.IMonitoringContext context)
        {
            _contract.Initialize(new MonitoringContextAdapter(context));
        }

        internal IMonitoringExtention GetSourceContract()
        {
            return this._contract;
        }

        public HostView.IPollingMonitor CreatePollingMonitorForDevice(HostView.Device device, string monitorType)
        {
            // Only the device GUID is passed to the add-in; the monitor it returns is wrapped so
            // the host can call it through its own view.
            return new PollingMonitorAdapter(this._contract.CreatePollingMonitorForDevice(new Device { DeviceGuid = device.DeviceGuid }, monitorType));
        }

        public void SetLogger(HostView.ILogger logger)
        {
            _contract.SetLogger(new LoggerAdapter(logger));
        }
    }
}
