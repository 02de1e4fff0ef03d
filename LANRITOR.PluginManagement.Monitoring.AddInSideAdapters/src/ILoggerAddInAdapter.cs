namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using LANRITOR.PluginManagement.Monitoring.Contracts;
    using System;
    using System.Runtime.Remoting;

    public class ILoggerAddInAdapter
    {
        /// <summary>
        /// This adapter should not be specified in ViewToContractAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static AddInView.ILogger ContractToViewAdapter(
            Contracts.ILogger contract)
        {
            // Same unwrap rule as the application context: only a local, exact-type
            // view-to-contract adapter is unwrapped back to its view; anything else, proxies
            // included, is wrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ILoggerViewToContractAddInAdapter)))
            {
                return ((ILoggerViewToContractAddInAdapter)contract).GetSourceView();
            }
            else
            {
                return new ILoggerContractToViewAddInAdapter(contract);
            }
        }

        /// <summary>
        /// This adapter should not be specified in ContractToViewAddInAdapter
        /// attribute because this requires the view to be sandboxed. The system can't find the reference since LANRITOR.PluginManagement.Monitoring.AddInSideAdapters is Full Trust and sandboxed assemblies can't load full trust assemblies.
        /// </summary>
        internal static Contracts.ILogger ViewToContractAdapter(
            AddInView.ILogger view)
        {
            // A view that already wraps a contract returns that contract so the host logger is not
            // wrapped twice.
            if (view.GetType().Equals(typeof(ILoggerContractToViewAddInAdapter)))
            {
                return ((ILoggerContractToViewAddInAdapter)view).GetSourceContract();
            }
            else
            {
                return new ILoggerViewToContractAddInAdapter(view);
            }
        }
    }
}
