/*
 * Holds one device address as text, with its MAC address and up or down status.
 */
using System;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class IPAddressInfo
    {
        public String Address { get; set; }
		public String MacAddress { get; set; }		
		
		public IPAddressStatus Status { get; set; }
    }
}
