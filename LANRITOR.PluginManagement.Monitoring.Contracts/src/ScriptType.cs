/*
 * Lists the script languages ExecuteScript accepts, numbered from VBScript (0) to UnixShell (3).
 */
namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public enum ScriptType
    {
        VBScript = 0,
        BatchFile = 1,
        PowerShell = 2,
        UnixShell = 3
    }
}
