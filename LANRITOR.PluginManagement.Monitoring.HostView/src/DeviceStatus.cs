/*
 * Two-state device reachability; Down is 0, so an unset DeviceStatus field reads as Down.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public enum DeviceStatus
	{
		Down,
		Up
	}
}
