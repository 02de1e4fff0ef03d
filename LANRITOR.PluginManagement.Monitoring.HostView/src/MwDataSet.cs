/*
 * Serializable wrapper around a System.Data DataSet, returned by the WMI and SNMP query methods.
 */
using System.Data;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class MwDataSet
	{
		public DataSet DataSet { get; set; }
	}
}
