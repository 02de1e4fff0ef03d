/*
 * Plugin entry point: the host supplies a logger and asks for a polling monitor per device and
 * monitor type; Initialize is marked obsolete.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public interface IMonitoringExtention
	{
		[System.Obsolete]
		void Initialize(IMonitoringContext context);

		IPollingMonitor CreatePollingMonitorForDevice(Device device, string monitorType);

		void SetLogger(ILogger logger);
	}
}
