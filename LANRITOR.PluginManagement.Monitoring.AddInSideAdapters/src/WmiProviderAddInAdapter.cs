namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using Contracts;
    using System.Runtime.Remoting;

    public class WmiProviderAddInAdapter
    {
        /// <summary>
        /// This adapter should not be specified in ViewToContractAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static AddInView.IWmiProvider ContractToViewAdapter(
            Contracts.IWmiProvider contract)
        {
            // Always wraps the contract; there is no unwrap path for a local view-to-contract
            // adapter.
            return new WmiProviderContractToViewAddInAdapter(contract);
        }

        /// <summary>
        /// This adapter should not be specified in ContractToViewAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static Contracts.IWmiProvider ViewToContractAdapter(
            AddInView.IWmiProvider view)
        {
            // The cast throws InvalidCastException for any view that is not a
            // WmiProviderContractToViewAddInAdapter, so only providers that came from the host can
            // be sent back.
            return ((WmiProviderContractToViewAddInAdapter)view).GetSourceContract();
        }
    }
}
