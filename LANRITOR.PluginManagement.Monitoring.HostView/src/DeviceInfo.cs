/*
 * Serializable snapshot of a device: its Guid, DNS name, up/down status and a list of IP address
 * entries, each with its own status.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class DeviceInfo
	{
		public Guid DeviceGuid { get; set; }

		public string DnsName { get; set; }

		public DeviceStatus Status { get; set; }

		public List<IPAddressInfo> IPAddresses { get; set; }
	}
}
