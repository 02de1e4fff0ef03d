/*
 * SNMP access per device: table reads and individual OID reads both return a wrapped DataSet, and
 * SnmpEnable returns a bool for the device.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public interface ISnmpProvider
	{
		MwDataSet GetTable(Guid deviceGuid, string[] oids);

		MwDataSet GetOids(Guid deviceGuid, string[] oids);

		bool SnmpEnable(Guid deviceGuid);
	}
}
