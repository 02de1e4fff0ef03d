/*
 * Exposes the host's monitoring services to add-ins through the IMonitoringContext contract by
 * wrapping a host view. Each member converts contract arguments into host view types, calls the
 * view, and converts the result back. Members that return a provider or logger wrap the host
 * object in another adapter from this namespace. Exceptions are translated at the boundary: the
 * host's InternalMonitoringError becomes the contract InternalMonitoringError, and anything else
 * becomes a MethodInvocationException that names the failing member.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    /// <summary>
    /// Add-ins receive instances of this class from MonitoringExtentionAdapter.Initialize and
    /// PollingMonitorAdapter.Poll, each wrapping the host context passed to those calls.
    /// </summary>
    public class MonitoringContextAdapter : ContractBase, IMonitoringContext
    {
        private HostView.IMonitoringContext _view;

        public MonitoringContextAdapter(HostView.IMonitoringContext view)
        {
            this._view = view;
        }

        public virtual bool IsDeviceUp(Guid deviceGuid)
        {
            try
            {
                // The try/catch pattern used here repeats in every public member: the more
                // specific InternalMonitoringError catch must come first, because the general
                // Exception catch would otherwise swallow it.
                return this._view.IsDeviceUp(deviceGuid);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                // Only the method name and the message cross the boundary; the original exception
                // type and stack trace are not passed on.
                throw new MethodInvocationException("IsDeviceUp", ex.Message);
            }
        }

        public virtual void SynchronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<ManagedElement> managedElements)
        {
            try
            {
                // Every element and each of its attributes is copied field by field into new host
                // view objects. A null list or null Attributes makes ConvertAll throw a
                // NullReferenceException, which the general catch reports as a
                // MethodInvocationException.
                this._view.SyncronizeManagedElements
                (
                    managedElementTypeGuid
                    , deviceGuid
                    , managedElements.ConvertAll
                    (
                        m => new HostView.ManagedElement()
                        {
                            ManagedElementTypeGuid = m.ManagedElementTypeGuid
                            , Attributes = m.Attributes.ConvertAll
                            (
                                mea => new HostView.ManagedElementAttribute()
                                {
                                    DateCreated = mea.DateCreated
                                    , DateModified = mea.DateModified
                                    , ManagedElementAttributeTypeGuid = mea.ManagedElementAttributeTypeGuid
                                    , Name = mea.Name
                                    , Value = mea.Value
                                }
                            )
                            , DateDiscovered = m.DateDiscovered
                            , DeviceGuid = m.DeviceGuid
                            , ManagedElementGuid = m.ManagedElementGuid
                        }
                    )
                );
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("SynchronizeManagedElements", ex.Message);
            }
        }

        /// <summary>
        /// Host exceptions are mapped to contract types as in the other members.
        /// </summary>
        public List<CustomObject> GetCustomObject(Guid deviceGuid, string objectName)
        {
            try
            {
                // Host objects are rebuilt as contract CustomObjects from name, last update and
                // properties. The Properties value itself is passed to the constructor as the same
                // reference, not rebuilt here.
                return _view.GetCustomObject(deviceGuid, objectName).ConvertAll(v => new CustomObject(v.Name, v.LastUpdate, v.Properties));
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetCustomObject", ex.Message);
            }
        }

        public virtual IWmiProvider GetWmiProvider()
        {
            try
            {
                // Each call builds a new WmiProviderAdapter around whatever the host returns, so
                // callers get a fresh wrapper every time. GetSnmpProvider and GetLogger follow the
                // same pattern.
                return new WmiProviderAdapter(this._view.GetWmiProvider());
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetWmiProvider", ex.Message);
            }
        }

        public virtual ISnmpProvider GetSnmpProvider()
        {
            try
            {
                return new SnmpProviderAdapter(this._view.GetSnmpProvider());
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetSnmpProvider", ex.Message);
            }
        }

        public virtual ILogger GetLogger()
        {
            try
            {
                return new LoggerAdapter(this._view.GetLogger());
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetLogger", ex.Message);
            }
        }

        /// <summary>
        /// Gives code in this assembly access to the wrapped host view without going through the
        /// contract.
        /// </summary>
        internal HostView.IMonitoringContext GetSourceView() 
        { 
            return _view; 
        }

        public virtual void InsertManagedElementType(Guid managedElementTypeGuid, string typeName, int isSingleInstance)
        {
            try
            {
                _view.InsertManagedElementType(managedElementTypeGuid, typeName, isSingleInstance);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("InsertManagedElementType", ex.Message);
            }
        }

        /// <summary>
        /// InternalMonitoringError is rewrapped as the contract type; any other exception from the
        /// host surfaces as MethodInvocationException.
        /// </summary>
        public virtual void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string attributeName, int isKey, int isMonitored, string dataType, int isArray, string sqlDataType)
        {
            try
            {
                _view.InsertManagedElementAttributeType(managedElementAttributeTypeGuid, managedElementTypeGuid, attributeName, isKey, isMonitored, dataType, isArray, sqlDataType);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("InsertManagedElementAttributeType", ex.Message);
            }
        }

        public void SynchronizeCustomObjects(Guid deviceGuid, string objectName, List<CustomObject> customObjects)
        {
            try
            {
                // Conversion goes through the static Convert method below, one new host
                // CustomObject per input item, in the same order.
                _view.SynchronizeCustomObjects(deviceGuid, objectName, customObjects.ConvertAll(new Converter<CustomObject, HostView.CustomObject>(Convert)));
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("SynchronizeCustomObjects", ex.Message);
            }
        }

        /// <summary>
        /// Used as the converter for SynchronizeCustomObjects.
        /// </summary>
        private static HostView.CustomObject Convert(CustomObject obj)
        {
            return new HostView.CustomObject(obj.Name, obj.LastUpdate, obj.Properties);
        }

        public void CreateEvent(Guid deviceGuid, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
        {
            try
            {
                // The properties dictionary and the timestamp are passed to the host view
                // unchanged; the caller is expected to supply a UTC value.
                _view.CreateEvent(deviceGuid, eventName, properties, utcTimeStamp);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("CreateEvent", ex.Message);
            }
        }

        public DeviceInfo GetDeviceInfo(Device device)
        {
            try
            {
                // Only DeviceGuid is carried over into the host Device; no other field of the
                // contract Device reaches the host.
                HostView.DeviceInfo v = _view.GetDeviceInfo(new HostView.Device()
                {
                    DeviceGuid = device.DeviceGuid
                });

                // Status values are cast by number, so both pairs of enums must keep matching
                // underlying values. For example, a host status whose value is 2 becomes the
                // DeviceStatus whose value is 2, whatever its name. Unlike this numeric cast,
                // ScriptType in ExecuteScript is mapped by name.
                return new DeviceInfo
                {
                    DeviceGuid = v.DeviceGuid,
                    DnsName = v.DnsName,
                    Status = (DeviceStatus)v.Status,
                    IPAddresses = v.IPAddresses.ConvertAll(ip => new IPAddressInfo
                    {
                        Address = ip.Address,
                        MacAddress = ip.MacAddress,
                        Status = (IPAddressStatus)ip.Status
                    })
                };
            }
            catch (HostView.InternalMonitoringError ex)
            {   
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetDeviceInfo", ex.Message);
            }
        }

        public void ExecuteScript(Guid deviceGuid, string script, ScriptType type, out int returnCode, out string stdout, out string stderr, params string[] args)
        {
            try
            {
                // Defaults to VBScript, the host view's default value, so a contract value not listed below
                // is sent to the host as VBScript rather than rejected.
                HostView.ScriptType scriptType = HostView.ScriptType.VBScript;
                switch (type)
                {
                    case ScriptType.VBScript: scriptType = HostView.ScriptType.VBScript; break;
                    case ScriptType.UnixShell: scriptType = HostView.ScriptType.UnixShell; break;
                    case ScriptType.PowerShell: scriptType = HostView.ScriptType.PowerShell; break;
                    case ScriptType.BatchFile: scriptType = HostView.ScriptType.BatchFile; break;
                }


                // The out values come straight from the host call. If that call throws, the caller
                // gets the translated exception and no out values.
                _view.ExecuteScript(deviceGuid, script, scriptType, out returnCode, out stdout, out stderr, args);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("ExecuteScript", ex.Message);
            }
        }
    }
}
