/*
 * Hands an add-in's polling monitor to the host as a contract and forwards updates and polls to
 * the view. GetSourceView lets IPollingMonitorAddInAdapter unwrap it.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using Contracts;
    using System.Collections.Generic;
    using System.AddIn.Pipeline;

    public class IPollingMonitorViewToContractAddInAdapter : ContractBase, IPollingMonitor
    {
        private AddInView.IPollingMonitor _view;

        public IPollingMonitorViewToContractAddInAdapter(
            AddInView.IPollingMonitor view)
        {
            _view = view;
        }

        internal AddInView.IPollingMonitor GetSourceView()
        {
            return _view;
        }

        public void Update(Dictionary<string, object> keyValuePairs)
        {
            _view.Update(keyValuePairs);
        }

        public void Poll(IMonitoringContext monitoringContext)
        {
            // The monitoring context is not passed on, because the view's Poll takes no arguments.
            _view.Poll();
        }
    }
}
