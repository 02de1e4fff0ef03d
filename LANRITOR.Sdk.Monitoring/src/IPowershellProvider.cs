using System.Management.Automation.Runspaces;

namespace LANRITOR.Sdk.Monitoring
{
    public interface IPowershellProvider
    {
        /// <summary>
        /// Indicates whether monitoring extensions may use Powershell
        /// scripts when using methods of the <see cref="IMonitoringContext"/>
        /// class.
        /// </summary>
        /// <returns>True if Powershell scripts are enabled; false otherwise.</returns>
        bool PowershellEnabled();

        /// <summary>
        /// Gets the <see cref="Runspace"/> associated with the current <see cref="IMonitoringContext"/> instance.
        /// </summary>
        /// <returns></returns>
        Runspace GetRunspace();

        /// <summary>
        /// Gets the <see cref="RunspacePool"/> associated with the current configuration of the site.
        /// </summary>
        /// <returns></returns>
        RunspacePool GetRunspacePool();
    }
}
