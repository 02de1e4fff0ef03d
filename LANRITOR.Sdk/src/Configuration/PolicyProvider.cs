using System.Collections.Generic;

namespace LANRITOR.Sdk.Configuration
{
  /// <summary>
  /// An abstract class that you can implement to get called for policy specific configuration.
  /// If you are working with custom policies you will use this class to access configuration which
  /// is shared across all policy instances.
  /// </summary>
  public abstract class PolicyProvider
  {
    /// <summary>
    /// Override this method to define a set of configuration parameters which will be available for editing across all of the monitors in a set of policies
    /// </summary>
    /// <returns>
    /// List of parameter groups which should be available to all monitors in applied policies. Typically you should
    /// return at most one parameter group containing all parameters for your monitors. Return null if you don't need any common configuration parameters to be shared across instances.
    /// </returns>
    /// <remarks>
    /// Parameter values are returned by the user across all sites and devices. Each instance of the monitor might be running on
    /// a different device in the account. 
    /// 
    /// If you need to get configuration settings that relate to the device or site context that the monitor is running you
    /// must override sites GetConfigurationDefinition and GetConfigurationProvider
    /// </remarks>
    public virtual List<ConfigurationGroupDefinition> GetPolicyConfigurationParameters(string policyType)
    {
      // Null means the provider shares no configuration across policy instances.
      return null;
    }

    /// <summary>
    /// This overridable function is optional to implement if you need to validate data during the configuration stage of activation and at times when
    /// user goes to reconfigure the policy in the future.
    /// </summary>
    public virtual ConfigurationState ValidatePolicyConfiguration(string monitorDefinitionName, Dictionary<string, object> alertAttributes)
    {
      // The base implementation accepts every configuration. Override it to reject values before
      // activation or reconfiguration.
      return ConfigurationState.CreateValidState();
    }

    /// <summary>
    /// The base always returns null for any policyType. Override it to supply a display name.
    /// </summary>
    public virtual string GetLocalizedPolicyTypeName(string policyType)
    {
      return null;
    }
  }
}
