namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using LANRITOR.PluginManagement.Monitoring.Contracts;
    using System.Runtime.Remoting;

    public class ApplicationContextAddInAdapter
    {
        /// <summary>
        /// This adapter should not be specified in ViewToContractAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static AddInView.IApplicationContext ContractToViewAdapter(IMonitoringContext contract)
        {
            // A contract that is really our own view-to-contract adapter in this AppDomain is
            // unwrapped back to its view instead of being wrapped again, so a round trip does not
            // stack adapters. The out-of-AppDomain check comes first because GetType on a remoting
            // proxy must not be trusted to name the local adapter type.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ApplicationContextViewToContractAddInAdapter)))
            {
                return ((ApplicationContextViewToContractAddInAdapter)contract).GetSourceView();
            }
            else
            {
                // Any other contract, including a proxy from the host, gets a new wrapper that
                // holds a ContractHandle for its lifetime.
                return new ApplicationContextContractToViewAddInAdapter(contract);
            }
        }

        /// <summary>
        /// This adapter should not be specified in ContractToViewAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static IMonitoringContext ViewToContractAdapter(AddInView.IApplicationContext view)
        {
            // The reverse shortcut: a view that merely wraps a contract hands back that same
            // contract rather than a second adapter around it.
            if (view.GetType().Equals(typeof(ApplicationContextContractToViewAddInAdapter)))
            {
                return ((ApplicationContextContractToViewAddInAdapter)view).GetSourceContract();
            }
            else
            {
                return new ApplicationContextViewToContractAddInAdapter(view);
            }
        }
    }
}
