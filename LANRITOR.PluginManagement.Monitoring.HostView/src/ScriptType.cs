/*
 * Script kinds that can be passed to ExecuteScript for a device.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	public enum ScriptType
	{
		VBScript,
		BatchFile,
		PowerShell,
		UnixShell
	}
}
