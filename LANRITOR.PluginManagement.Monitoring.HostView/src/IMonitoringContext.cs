/*
 * Host-side services a polling monitor works against: device status and info lookups, WMI, SNMP
 * and logger providers, registration of element and attribute types, and synchronization of
 * discovered managed elements and custom objects. It also creates events and runs scripts on a
 * device. Registration flags such as isSingleInstance, isKey and isArray are passed as int, not
 * bool.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public interface IMonitoringContext
    {
		bool IsDeviceUp(Guid deviceGuid);

		DeviceInfo GetDeviceInfo(Device device);

		void SyncronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<ManagedElement> managedElements);

		IWmiProvider GetWmiProvider();

		ISnmpProvider GetSnmpProvider();

		ILogger GetLogger();

		// db registrations

		void InsertManagedElementType(Guid managedElementTypeGuid,
			string typeName,
			int isSingleInstance);

		void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid,
			Guid managedElementTypeGuid,
			string attributeName,
			int isKey,
			int isMonitored,
			string dataType,
			int isArray,
			string sqlDataType);

		/*
			CUSTOM OBJECT MANAGEMENT
		*/

		void SynchronizeCustomObjects(Guid deviceGuid,
			string customObjectName,
			List<CustomObject> customObjects);

		List<CustomObject> GetCustomObject(Guid deviceGuid,
				string objectName);

		// event

		void CreateEvent(Guid deviceGuid,
			string eventName,
			Dictionary<string, object> properties,
			DateTime utcTimeStamp);

		/// <summary>
		/// The return code, stdout and stderr come back through out parameters, and any extra
		/// strings are passed in the params array.
		/// </summary>
		void ExecuteScript(Guid deviceGuid, string script, ScriptType type,
			out int returnCode, out string stdout, out string stderr,
			params string[] args);

	}
}
