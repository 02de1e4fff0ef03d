/*
 * Remote Windows access per device: reads registry values by type, lists subkey and value names
 * under a path, and runs WMI queries, optionally in a given namespace. Query results come back as
 * a wrapped DataSet, and two methods return a bool about WMI for the device.
 */
using System;
using Microsoft.Win32;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public interface IWmiProvider
	{
		/// <summary>
		/// Returns uint?, so the result can be null as well as any 32-bit value.
		/// </summary>
		uint? GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);

		string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);

		byte[] GetBINARYRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname);

		string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string path);

		string[] EnumRegistryValues(Guid deviceGuid, RegistryHive hive, string path);

		MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiQuery);

		MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiNamespace, string wmiQuery);

		bool IsWmiEnabled(Guid deviceGuid);

		bool CheckWmi(Guid deviceGuid);
	}
}
