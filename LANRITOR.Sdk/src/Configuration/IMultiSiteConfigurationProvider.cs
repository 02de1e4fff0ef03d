using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Configuration
{
  /// <summary>
  /// An Interface that you can implement to get called for multisite specific configuration.
  /// If you implement this interface you will get called before the user is to configure custom monitors on a per-device, per-site, or multisite basis.
  /// </summary>
  [Obsolete("Use ConfigurationProvider")]
  public interface IMultiSiteConfigurationProvider
  {
    /// <summary>
    /// Return a list of parameters that allows the service to ask the service input data from the user. This is used as part of the custom monitor activation process.
    /// </summary>
    /// <returns>Return null if you don't want to be called to get any configuration data.</returns>
    /// <remarks>
    /// This override will provide you a set of parameters that the user needs to input values to. There are no constraints
    /// on what these parameters are used for. We recommend that you use these parameters to configure global settings, as they are shared
    /// across sites and devices.
    /// 
    /// There are no constraints about the number of parameters you define, however, you should try and create or select an icon for each
    /// Parameter Group and not crowd too many tiles on the configuration form. All groups are managed by this interface
    /// 
    /// After you define a set of parameter tiles in this GetConfigurationDefinition(), the host will call you with the
    /// GetConfigurationProvider() reletive to each site and allow you to provide reletive parameters.
    /// </remarks>
    List<ParameterGroupDefinition> GetConfigurationDefinition();

    /// <summary>
    /// This overridable function is optional to implement if you need to validate data during
    /// the configuration stage of activation and at times when user goes to reconfigure the monitors in the future.
    /// </summary>
    ConfigurationState ValidateConfiguration(List<Parameter> parameters);

  }
}
