namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using AddInView;
    using System;
    using System.AddIn.Pipeline;

    public class IMonitoringAddInContractToViewAddInAdapter : AddInView.IMonitoringAddIn
    {
        private Contracts.IMonitoringExtention _contract;
        private ContractHandle _handle;

        static IMonitoringAddInContractToViewAddInAdapter()
        {

        }

        public IMonitoringAddInContractToViewAddInAdapter(
            Contracts.IMonitoringExtention contract)
        {
            _contract = contract;
            _handle = new ContractHandle(contract);
        }

        public void Initialize(
            IApplicationContext context)
        {
            // The plugin-side context is converted to a contract, so a context that came from the
            // host is passed back unchanged.
            _contract.Initialize(ApplicationContextAddInAdapter.ViewToContractAdapter(context));
        }

        public IPollingMonitor CreatePollingMonitor(
            Guid monitoredObjectGuid,
            string monitorType)
        {
            // Only the guid reaches the contract; a Device is built holding just DeviceGuid, so
            // any other Device fields stay at their defaults.
            return IPollingMonitorAddInAdapter.ContractToViewAdapter(_contract.CreatePollingMonitorForDevice(new Contracts.Device { DeviceGuid = monitoredObjectGuid }, monitorType));
        }

        internal Contracts.IMonitoringExtention GetSourceContract()
        {
            return _contract;
        }
    }
}
