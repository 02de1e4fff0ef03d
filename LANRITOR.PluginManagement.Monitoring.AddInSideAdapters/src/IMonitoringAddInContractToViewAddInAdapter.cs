/*
 * Presents a monitoring extension contract to add-in-side code as an add-in view. Initialize and
 * CreatePollingMonitor convert their arguments and results through the static adapter classes,
 * which unwrap objects that were adapted the other way instead of wrapping them twice. The three
 * informational methods only throw. The ContractHandle keeps the contract alive while this adapter
 * exists.
 */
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
            _contract.Initialize(ApplicationContextAddInAdapter.ViewToContractAdapter(context));
        }

        public IPollingMonitor CreatePollingMonitor(
            Guid monitoredObjectGuid,
            string monitorType)
        {
            // Only DeviceGuid is set on the Device passed across; its other members keep their
            // defaults.
            return IPollingMonitorAddInAdapter.ContractToViewAdapter(_contract.CreatePollingMonitorForDevice(new Contracts.Device { DeviceGuid = monitoredObjectGuid }, monitorType));
        }

        // The contract carries no version, type name or monitor types of the add-in.
        public Version GetVersion()
        {
            throw new NotSupportedException("GetVersion is not part of the monitoring contract");
        }

        public string GetPluginTypeName()
        {
            throw new NotSupportedException("GetPluginTypeName is not part of the monitoring contract");
        }

        public System.Collections.Generic.List<string> GetSupportedMonitorTypes()
        {
            throw new NotSupportedException("GetSupportedMonitorTypes is not part of the monitoring contract");
        }

        internal Contracts.IMonitoringExtention GetSourceContract()
        {
            // Used by IMonitoringAddInAddInAdapter.ViewToContractAdapter to return the original
            // contract.
            return _contract;
        }
    }
}
