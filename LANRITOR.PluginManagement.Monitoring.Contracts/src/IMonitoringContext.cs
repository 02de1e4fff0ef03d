using System;
using System.Collections.Generic;
using System.AddIn.Contract;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    /// <summary>
    /// Host services given to a polling monitor on each poll; every call is scoped by a device
    /// GUID.
    /// </summary>
    public interface IMonitoringContext : IContract
    {
        Boolean IsDeviceUp(Guid deviceGuid);

        DeviceInfo GetDeviceInfo(Device device);

        void SynchronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<ManagedElement> managedElements);

        /// <summary>
        /// The flag is passed as Int32 rather than Boolean.
        /// </summary>
        void InsertManagedElementType(Guid managedElementTypeGuid, String typeName, Int32 isSingleInstance);

        /// <summary>
        /// The isKey, isMonitored and isArray flags are Int32 values; dataType and sqlDataType are
        /// free-form strings.
        /// </summary>
        void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, String attributeName, Int32 isKey, Int32 isMonitored, String dataType, Int32 isArray, String sqlDataType);

        /// <summary>
        ///     Populates a custom object view on the device
        /// </summary>
        /// <param name="deviceGuid">Which machine this object is related to</param>
        /// <param name="objectName">The object type name</param>
        /// <param name="customObjects">List of custom objects to synchronize</param>
        void SynchronizeCustomObjects(Guid deviceGuid, String objectName, List<CustomObject> customObjects);

        /// <summary>
        ///     Retrieves already submitted custom objects
        /// </summary>
        List<CustomObject> GetCustomObject(Guid deviceGuid, String objectName);

        /// <summary>
        /// The timestamp is expected in UTC.
        /// </summary>
        void CreateEvent(Guid deviceGuid, String eventName, Dictionary<String, Object> properties, DateTime utcTimeStamp);

        IWmiProvider GetWmiProvider();

        ISnmpProvider GetSnmpProvider();

        /// <summary>
        /// Results come back through out parameters; args are passed after the script text.
        /// </summary>
        void ExecuteScript(Guid deviceGuid, String script, ScriptType type, out Int32 returnCode, out String stdout, out String stderr, params String[] args);
    }
}
