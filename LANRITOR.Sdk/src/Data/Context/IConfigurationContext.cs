using System.Collections.Generic;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  /// <summary>
  /// Configuration access for a site and device, used while the user edits settings.
  /// </summary>
  public interface IConfigurationContext
  {
    /// <summary>
    /// Get all of the parameters in the specified configuration group for a site and device. Any newly configured devices will have no configuration data. You 
    /// should provide default reasonable values, or some indication to the user that will allow them pick valid data
    /// </summary>
    /// <param name="groupKey">The parameter group key to retrieve</param>
    /// <returns>Configured parameters. Each key is the parameter name and the value is the parameter value</returns>
    [System.Obsolete("Use GetConfigurationGroup2")]
    Dictionary<string, object> GetConfigurationGroup(string groupKey);


    /// <summary>
    /// Replacement for the obsolete dictionary form above. Newly configured devices still have no
    /// stored values.
    /// </summary>
    InputFieldResultGroup GetConfigurationGroup2(string groupKey);

    /// <summary>
    /// Save parameters into the configuration settings for this monitor. These settings are available at Site and Device level.
    /// These parameters will be available for all monitors of this type, on all devices and sites.
    /// </summary>
    /// <param name="groupKey">The parameter group key that represents the group that the parameters will be saved into.</param>
    /// <param name="parameters">Dictionary of the parameters and number of device instances to create.  The parameters dictionary is
    /// a key value pair. The key is the parameter name, and the value is the value that will be associated with the monitor instance
    /// on the device.</param>
    void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameters);
  }
}
