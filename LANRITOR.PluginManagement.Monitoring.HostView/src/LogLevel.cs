/*
 * Log severities in declaration order, Error as 0 through Trace as 4.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public enum LogLevel
	{
		Error,
		Warn,
		Info,
		Debug,
		Trace
	}
}
