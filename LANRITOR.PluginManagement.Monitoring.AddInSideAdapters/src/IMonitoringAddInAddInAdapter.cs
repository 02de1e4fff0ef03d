namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using LANRITOR.PluginManagement.Monitoring.Contracts;
    using System.Runtime.Remoting;

    public class IMonitoringAddInAddInAdapter
    {
        /// <summary>
        /// This adapter should not be specified in ViewToContractAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static AddInView.IMonitoringAddIn ContractToViewAdapter(
            Contracts.IMonitoringExtention contract)
        {
            // Unwraps only an in-AppDomain adapter of the exact type; remoting proxies and other
            // contract types always get a fresh wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IMonitoringAddInViewToContractAddInAdapter)))
            {
                return ((IMonitoringAddInViewToContractAddInAdapter)contract).GetSourceView();
            }
            else
            {
                return new IMonitoringAddInContractToViewAddInAdapter(contract);
            }
        }

        /// <summary>
        /// This adapter should not be specified in ContractToViewAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static IMonitoringExtention ViewToContractAdapter(
            AddInView.IMonitoringAddIn view)
        {
            // A view that wraps a contract yields its source contract instead of a new adapter.
            if (view.GetType().Equals(typeof(IMonitoringAddInContractToViewAddInAdapter)))
            {
                return ((IMonitoringAddInContractToViewAddInAdapter)view).GetSourceContract();
            }
            else
            {
                return new IMonitoringAddInViewToContractAddInAdapter(view);
            }
        }
    }
}
