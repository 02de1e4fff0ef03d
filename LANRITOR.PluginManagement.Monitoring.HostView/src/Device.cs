/*
 * Serializable handle that identifies a device only by its Guid.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class Device
	{
		public Guid DeviceGuid { get; set; }
	}
}
