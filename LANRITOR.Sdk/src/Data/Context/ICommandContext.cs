using System.Collections.Generic;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  /// <summary>
  /// Context passed to command execution for the single device a monitor is assigned to.
  /// </summary>
  public interface ICommandContext
  {
    /// <summary>
    /// Get the device that the monitor is assigned to monitor.
    /// </summary>
    /// <returns>Device object of the device the monitor is running on.</returns>
    Device GetDevice();

    /// <summary>
    /// Execute a command on the device connected to the monitor
    /// </summary>
    /// <param name="command">string path to executeable, plus command line arguments</param>
    /// <param name="args">arguments for the command</param>
    /// <returns>command exitcode</returns>
    int ExecuteCommandFromOnSiteManager(string command, Dictionary<string, string> args);
    /// <summary>
    /// Tells whether the on-site manager that ExecuteCommandFromOnSiteManager relies on is
    /// reachable.
    /// </summary>
    bool OnsiteManagerAvailable();

    /// <summary>
    /// Get all of the parameters in the specified configuration group for a device. Any newly configured devices will have no configuration data. You 
    /// should provide default reasonable values, or some indication to the user that will allow them pick valid data
    /// </summary>
    /// <param name="groupKey">The parameter group key to retrieve</param>
    /// <returns>Configured parameters. Each key is the parameter name and the value is the parameter value</returns>
    Dictionary<string, object> GetConfigurationGroup(string groupKey);

    /// <summary>
    /// Same group key as GetConfigurationGroup, but returns an InputFieldResultGroup instead of a
    /// name-to-value dictionary. This one carries no Obsolete attribute here.
    /// </summary>
    InputFieldResultGroup GetConfigurationGroup2(string groupKey);

    /// <summary>
    /// Gets the stored credentials associated with the device being monitored.
    /// </summary>
    /// <returns>Stored credentials. HasCredentials returns false if there is no user configured or the monitor does not support credentials.</returns>
    UserCredentials GetUserCredentials();

    /// <summary>
    /// Gets all the applied policies for the site this monitor is running
    /// </summary>
    /// <returns>List of policies applied for this site</returns>
    List<SerializablePolicy> GetPolicies();
  }
}
