/*
 * Describes a device by GUID, with its DNS name, up or down status and IP addresses.
 */
using System;
using System.Collections.Generic;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class DeviceInfo
    {
        public DeviceInfo()
        {
        }

		public Guid DeviceGuid { get; set; }
		public String DnsName { get; set; }
		
		public DeviceStatus Status { get; set; }
		
		/// <summary>
		/// The constructor leaves this null until a caller assigns a list.
		/// </summary>
		public List<IPAddressInfo> IPAddresses { get; set; }
		
	}
}
