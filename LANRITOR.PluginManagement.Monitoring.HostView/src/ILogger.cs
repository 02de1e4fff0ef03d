/*
 * Logging sink taking a level and a message; the second overload takes exception text and stack
 * trace as plain strings.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public interface ILogger
	{
		void Log(LogLevel level, string message);

		void Log(LogLevel level, string message, string exMessage, string stackTrace);
	}
}
