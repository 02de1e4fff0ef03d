/*
 * Serializable address entry for a device, with IP and MAC kept as strings and an up/down status.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class IPAddressInfo
	{
		public string Address { get; set; }

		public string MacAddress { get; set; }

		public IPAddressStatus Status { get; set; }
	}
}
