/*
 * Identifies a device by its GUID alone, which is Guid.Empty until it is set.
 */
using System;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class Device
    {
        public Device()
        {
        }

		public Guid DeviceGuid { get; set; }		
    }
}
