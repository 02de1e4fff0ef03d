using System.Collections.Generic;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  /// <summary>
  /// Used while policies are configured but not yet activated.
  /// </summary>
  public interface IActivationContext
  {
    /// <summary>
    /// Returns the typed result group for a key, not a name-to-value dictionary.
    /// </summary>
    InputFieldResultGroup GetConfigurationGroup(string groupKey);

    /// <summary>
    /// Only perform configuration parameter save, (used when configuring policies that are not yet activated)
    /// </summary>
    /// <param name="groupKey"></param>
    /// <param name="parameters"></param>
    void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameters);

    /// <summary>
    /// Only install policies, (used when configuring policies that are not yet activated)
    /// </summary>
    void InstallPolicies(List<Policy> policies);
  }
}
