/*
 * Exposes the add-in's view as the monitoring extension contract that the host calls. The
 * AddInAdapter attribute is how the add-in pipeline finds it. The context and the polling monitors
 * are converted through the matching static adapters.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using Contracts;
    using System.AddIn.Pipeline;

    [AddInAdapter()]
    public class IMonitoringAddInViewToContractAddInAdapter : ContractBase, IMonitoringExtention
    {
        /// <summary>
        /// Shared by every instance in the AppDomain. SetLogger overwrites it and
        /// ApplicationContextContractToViewAddInAdapter.GetLogger reads it, so the last logger set
        /// wins.
        /// </summary>
        public static Contracts.ILogger Logger;

        private AddInView.IMonitoringAddIn _view;

        public IMonitoringAddInViewToContractAddInAdapter(
            AddInView.IMonitoringAddIn view)
        {
            _view = view;
        }

        public virtual void Initialize(IMonitoringContext context)
        {
            _view.Initialize(ApplicationContextAddInAdapter.ContractToViewAdapter(context));
        }

        internal AddInView.IMonitoringAddIn GetSourceView()
        {
            return _view;
        }

        public Contracts.IPollingMonitor CreatePollingMonitorForDevice(Contracts.Device device, string monitorType)
        {
            return IPollingMonitorAddInAdapter.ViewToContractAdapter(_view.CreatePollingMonitor(device.DeviceGuid, monitorType));
        }

        public void SetLogger(Contracts.ILogger logger)
        {
            IMonitoringAddInViewToContractAddInAdapter.Logger = logger;
        }
    }
}
