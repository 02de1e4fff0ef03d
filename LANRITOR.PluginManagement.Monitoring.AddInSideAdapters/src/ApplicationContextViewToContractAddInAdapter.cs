/*
 * Exposes a plugin-side IApplicationContext through the IMonitoringContext contract. Most
 * operations forward their arguments unchanged to the wrapped view. SynchronizeManagedElements
 * first copies contract elements and their attributes into new view objects. The WMI provider and
 * the logger are passed to the static ViewToContractAdapter helpers of other adapter classes
 * before being returned. Six contract operations have no view counterpart and throw
 * NotSupportedException.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using AddInView;
    using Contracts;
    using System;
    using System.AddIn.Pipeline;
    using System.Collections.Generic;

    /// <summary>
    /// Exposes a plugin-side IApplicationContext as an IMonitoringContext contract. ContractBase
    /// supplies the lifetime handling the pipeline needs for objects passed across the boundary.
    /// </summary>
    public class ApplicationContextViewToContractAddInAdapter : ContractBase, IMonitoringContext
    {
        /// <summary>
        /// Assigned only in the constructor and used by every forwarding call, so a null view is
        /// accepted here and only fails on the first call.
        /// </summary>
        private IApplicationContext _view;

        public ApplicationContextViewToContractAddInAdapter(IApplicationContext view)
        {
            _view = view;
        }

        public virtual bool IsDeviceUp(
            Guid deviceGuid)
        {
            // The guid goes through unchanged and the view's answer is returned as is.
            return _view.IsDeviceUp(deviceGuid);
        }

        public virtual void SynchronizeManagedElements(
            Guid managedElementTypeGuid,
            Guid deviceGuid,
            List<Contracts.ManagedElement> managedElements)
        {
            // The copy runs in the opposite direction, from contract types back into view types,
            // field for field. A null element list or null Attributes throws here.
            _view.SyncronizeManagedElements(
                managedElementTypeGuid,
                deviceGuid,
                managedElements.ConvertAll<AddInView.ManagedElement>((m) =>
                {
                    // ConvertAll maps index by index, so the view list keeps the input order. For
                    // example, two contract elements with three attributes each become two view
                    // elements with three view attributes each.
                    return new AddInView.ManagedElement
                    {
                        ManagedElementTypeGuid = m.ManagedElementTypeGuid,
                        Attributes = m.Attributes.ConvertAll((mea) =>
                        {
                            // Attribute fields, dates included, are copied one to one with no
                            // conversion or validation.
                            return new AddInView.ManagedElementAttribute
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

        public virtual Contracts.IWmiProvider GetWmiProvider()
        {
            // WmiProviderAddInAdapter.ViewToContractAdapter only accepts a view that wraps a
            // contract, so the view's provider must come from the host side.
            return WmiProviderAddInAdapter.ViewToContractAdapter(_view.GetWmiProvider());
        }

        public virtual Contracts.ILogger GetLogger()
        {
            // The logger is converted the same way as the WMI provider, so the caller receives a
            // contract rather than the view's own logger object.
            return ILoggerAddInAdapter.ViewToContractAdapter(_view.GetLogger());
        }

        // The V1 view has no counterpart for the following contract operations.
        public virtual Contracts.DeviceInfo GetDeviceInfo(Contracts.Device device)
        {
            throw new NotSupportedException("GetDeviceInfo is not part of the V1 application context");
        }

        public virtual void SynchronizeCustomObjects(Guid deviceGuid, string objectName, List<Contracts.CustomObject> customObjects)
        {
            throw new NotSupportedException("SynchronizeCustomObjects is not part of the V1 application context");
        }

        public virtual List<Contracts.CustomObject> GetCustomObject(Guid deviceGuid, string objectName)
        {
            throw new NotSupportedException("GetCustomObject is not part of the V1 application context");
        }

        public virtual void CreateEvent(Guid deviceGuid, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
        {
            throw new NotSupportedException("CreateEvent is not part of the V1 application context");
        }

        public virtual Contracts.ISnmpProvider GetSnmpProvider()
        {
            throw new NotSupportedException("GetSnmpProvider is not part of the V1 application context");
        }

        public virtual void ExecuteScript(Guid deviceGuid, string script, ScriptType type, out int returnCode, out string stdout, out string stderr, params string[] args)
        {
            throw new NotSupportedException("ExecuteScript is not part of the V1 application context");
        }

        /// <summary>
        /// Lets ApplicationContextAddInAdapter unwrap this adapter without creating a new one.
        /// </summary>
        internal IApplicationContext GetSourceView()
        {
            return _view;
        }

        public virtual void InsertManagedElementType(
            Guid managedElementTypeGuid,
            string typeName,
            int isSingleInstance)
        {
            // The integer flags are passed through exactly as received, and this adapter does not
            // range-check them.
            _view.InsertManagedElementType(
                managedElementTypeGuid,
                typeName,
                isSingleInstance);
        }

        public virtual void InsertManagedElementAttributeType(
            Guid managedElementAttributeTypeGuid,
            Guid managedElementTypeGuid,
            string attributeName,
            int isKey,
            int isMonitored,
            string dataType,
            int isArray,
            string sqlDataType)
        {
            // All eight arguments go to the view in the same order. Any check on the data type
            // strings or integer flags happens in the view, not here.
            _view.InsertManagedElementAttributeType(
                managedElementAttributeTypeGuid,
                managedElementTypeGuid,
                attributeName,
                isKey,
                isMonitored,
                dataType,
                isArray,
                sqlDataType);
        }
    }
}
