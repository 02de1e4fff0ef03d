using System;
using System.Collections.Generic;

namespace AddInView
{
    /// <summary>
    ///  Contract to monitoring system application data.
    /// </summary>
    public interface IApplicationContext
    {
        /// <summary>
        ///  An interface to check whether a device is up.
        /// </summary>
        /// <param name="deviceGuid">The guid of the device to check.</param>
        bool IsDeviceUp(Guid deviceGuid);

        /// <summary>
        /// An interface to the check whether the Windows Management Instrumentation (WMI) service is started and operational.
        /// </summary>
        /// <param name="deviceGuid">The guid of the device to check.</param>
        bool IsWmiEnabled(Guid deviceGuid);

        /// <summary>
        /// An interface to check whether WMI is installed on a given device.
        /// </summary>
        /// <param name="deviceGuid">The guid of the device to check.</param>
        bool CheckWmi(Guid deviceGuid);

        /// <summary>
        /// An interface to submit discovered managed elements to the server.
        /// </summary>
        void SyncronizeManagedElements(
            Guid managedElementTypeGuid,
            Guid deviceGuid,
            List<AddInView.ManagedElement> managedElements);

        /// <summary>
        /// An interface to create a Windows Management Instrumentation (WMI) query provider.
        /// </summary>
        IWmiProvider GetWmiProvider();

        /// <summary>
        /// An interface to get the event log.
        /// </summary>
        ILogger GetLogger();

        /// <summary>
        /// An interface to insert a ManagedElementType element.
        /// </summary>
        void InsertManagedElementType(Guid managedElementTypeGuid, String typeName, int isSingleInstance);

        /// <summary>
        /// An interface to insert a ManagedElementAttributeType element.
        /// </summary>
        void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid,
            Guid managedElementTypeGuid,
            String attributeName,
            int isKey,
            int isMonitored,
            String dataType,
            int isArray,
            String sqlDataType);
    }
}
