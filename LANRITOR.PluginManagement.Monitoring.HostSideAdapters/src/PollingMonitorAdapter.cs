/*
 * Host view over an add-in's polling monitor contract. Calls are forwarded to the contract, and a
 * contract InternalMonitoringError is turned back into the host's InternalMonitoringError; any
 * other exception passes through unchanged.
 */
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    public class PollingMonitorAdapter : HostView.IPollingMonitor
    {
        private IPollingMonitor _contract;
        private ContractHandle _handle;

        public PollingMonitorAdapter(IPollingMonitor contract)
        {
            this._contract = contract;
            // Holding a ContractHandle keeps the add-in's monitor alive across the boundary while
            // this adapter holds it.
            this._handle = new ContractHandle(contract);
        }

        public void Poll(HostView.IMonitoringContext monitoringContext)
        {
            try
            {
                _contract.Poll(new MonitoringContextAdapter(monitoringContext));
            }
            catch (InternalMonitoringError ex)
            {
                // The host error is rebuilt from the inner exception of the contract error, not
                // from the contract error itself.
                throw new HostView.InternalMonitoringError(ex.InnerException);
            }
        }

        internal IPollingMonitor GetSourceContract()
        {
            return this._contract;
        }

        public void Update(Dictionary<string, object> keyValuePairs)
        {
            try
            {
                _contract.Update(keyValuePairs);
            }
            catch (InternalMonitoringError ex)
            {
                throw new HostView.InternalMonitoringError(ex.InnerException);
            }
        }
    }
}
