/*
 * Presents the host's monitoring context, received as a contract, to an add-in through the
 * application-context view. Device status checks and the two schema inserts go straight to the
 * contract, while the WMI checks go to a WMI provider fetched once in the constructor. Managed
 * elements are copied field by field from view types into contract types before they are
 * synchronized. The two ContractHandle fields keep the context contract and that cached provider
 * alive for as long as this adapter exists. GetLogger reads the static logger that
 * IMonitoringAddInViewToContractAddInAdapter.SetLogger must have stored before it is called.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using AddInView;
    using Contracts;
    using System;
    using System.AddIn.Pipeline;
    using System.Collections.Generic;

    public class ApplicationContextContractToViewAddInAdapter : IApplicationContext
    {
        static ApplicationContextContractToViewAddInAdapter()
        {

        }

        public ApplicationContextContractToViewAddInAdapter(IMonitoringContext contract)
        {
            _contract = contract;
            // The provider is fetched once here and reused by IsWmiEnabled and CheckWmi, whereas
            // GetWmiProvider asks the contract again on every call.
            _contractWmiProvider = _contract.GetWmiProvider();
            // Stored in fields so that the lifetime tokens these handles hold last as long as this
            // adapter.
            _handle = new ContractHandle(contract);
            _handleWmiProvider = new ContractHandle(_contractWmiProvider);
        }

        public bool IsDeviceUp(
            Guid deviceGuid)
        {
            return _contract.IsDeviceUp(deviceGuid);
        }

        public bool IsWmiEnabled(
            Guid deviceGuid)
        {
            return _contractWmiProvider.IsWmiEnabled(deviceGuid);
        }
        
        public bool CheckWmi(
            Guid deviceGuid)
        {
            return _contractWmiProvider.CheckWmi(deviceGuid);
        }

        public void SyncronizeManagedElements(
            Guid managedElementTypeGuid,
            Guid deviceGuid,
            List<AddInView.ManagedElement> managedElements)
        {
            // managedElements and each element's Attributes must be non-null, because ConvertAll
            // is called on them directly. For example, two elements with three attributes each
            // become two new contract elements holding three new attributes each, with the same
            // GUIDs, dates, names and values.
            _contract.SynchronizeManagedElements(
                managedElementTypeGuid,
                deviceGuid,
                managedElements.ConvertAll<Contracts.ManagedElement>((m) =>
                {
                    return new Contracts.ManagedElement
                    {
                        ManagedElementTypeGuid = m.ManagedElementTypeGuid,
                        Attributes = m.Attributes.ConvertAll<Contracts.ManagedElementAttribute>((mea) =>
                        {
                            return new Contracts.ManagedElementAttribute
                            {
                                DateCreated = mea.DateCreated,
                                DateModified = mea.DateModified,
                                ManagedElementAttributeTypeGuid = mea.ManagedElementAttributeTypeGuid,
                                Name = mea.Name,
                                Value = mea.Value
                            };
                        }),
                        DateDiscovered = m.DateDiscovered,
                        DeviceGuid = m.DeviceGuid,
                        ManagedElementGuid = m.ManagedElementGuid
                    };
                }));
        }

        public AddInView.IWmiProvider GetWmiProvider()
        {
            // Each call wraps a freshly fetched provider in a new adapter that takes its own
            // handle.
            return WmiProviderAddInAdapter.ContractToViewAdapter(_contract.GetWmiProvider());
        }

        public AddInView.ILogger GetLogger()
        {
            return ILoggerAddInAdapter.ContractToViewAdapter(IMonitoringAddInViewToContractAddInAdapter.Logger);
        }

        internal IMonitoringContext GetSourceContract()
        {
            // Lets ApplicationContextAddInAdapter.ViewToContractAdapter hand back the original
            // contract instead of wrapping this adapter a second time.
            return _contract;
        }

        public void InsertManagedElementType(
            Guid managedElementTypeGuid,
            string typeName,
            int isSingleInstance)
        {
            _contract.InsertManagedElementType(managedElementTypeGuid, typeName, isSingleInstance);
        }

        public void InsertManagedElementAttributeType(
            Guid managedElementAttributeTypeGuid,
            Guid managedElementTypeGuid,
            string attributeName,
            int isKey,
            int isMonitored,
            string dataType,
            int isArray,
            string sqlDataType)
        {
            _contract.InsertManagedElementAttributeType(
                managedElementAttributeTypeGuid,
                managedElementTypeGuid,
                attributeName,
                isKey,
                isMonitored,
                dataType,
                isArray,
                sqlDataType);
        }

        private IMonitoringContext _contract;
        private ContractHandle _handle;
        private Contracts.IWmiProvider _contractWmiProvider;
        private ContractHandle _handleWmiProvider;
    }
}
