namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using System;
    using System.AddIn.Pipeline;
    using System.Runtime.Remoting;
    using System.Collections.Generic;
    using LANRITOR.PluginManagement.Monitoring.Contracts;

    public class IPollingMonitorAddInAdapter
    {
        /// <summary>
        /// This adapter should not be specified in ViewToContractAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static AddInView.IPollingMonitor ContractToViewAdapter(
            Contracts.IPollingMonitor contract)
        {
            // Unwraps only a local adapter of the exact view-to-contract type; proxies from the
            // host always receive a new wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IPollingMonitorViewToContractAddInAdapter)))
            {
                return ((IPollingMonitorViewToContractAddInAdapter)contract).GetSourceView();
            }
            else
            {
                return new IPollingMonitorContractToViewAddInAdapter(contract);
            }
        }

        /// <summary>
        /// This adapter should not be specified in ContractToViewAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static Contracts.IPollingMonitor ViewToContractAdapter(
            AddInView.IPollingMonitor view)
        {
            // A view that wraps a contract gives that contract back so no second adapter is
            // layered on it.
            if (view.GetType().Equals(typeof(IPollingMonitorContractToViewAddInAdapter)))
            {
                return ((IPollingMonitorContractToViewAddInAdapter)view).GetSourceContract();
            }
            else
            {
                return new IPollingMonitorViewToContractAddInAdapter(view);
            }
        }
    }

    /// <summary>
    /// Presents a host polling monitor to the plugin. The ContractHandle keeps the remote monitor
    /// alive while this adapter lives.
    /// </summary>
    public class IPollingMonitorContractToViewAddInAdapter : AddInView.IPollingMonitor
    {
        private Contracts.IPollingMonitor _contract;
        private ContractHandle _handle;

        static IPollingMonitorContractToViewAddInAdapter()
        {

        }

        public IPollingMonitorContractToViewAddInAdapter(
            Contracts.IPollingMonitor contract)
        {
            _contract = contract;
            _handle = new ContractHandle(contract);
        }

        internal Contracts.IPollingMonitor GetSourceContract()
        {
            return _contract;
        }

        /// <summary>
        /// The V1 view polls without a context, and the contract needs the host's context.
        /// </summary>
        public void Poll()
        {
            throw new NotSupportedException("A contract polling monitor needs the host's monitoring context");
        }

        /// <summary>
        /// The dictionary goes to the contract as it is, so its keys and values must be able to
        /// cross the boundary.
        /// </summary>
        public void Update(Dictionary<string, object> keyValuePairs)
        {
            _contract.Update(keyValuePairs);
        }
    }
}
