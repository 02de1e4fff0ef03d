/*
 * Gives data access scoped to one site, obtained from IMultiSiteContext.GetSiteContext. GetSite is
 * its only member not already declared in ISiteContextBase; the rest repeat base signatures, which
 * one implementing method satisfies for both. Device-specific data is reached through
 * GetDeviceContext, because the device-taking overloads are obsolete with the error flag and
 * cannot be compiled against.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Configuration;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  public interface ISiteContext : ISiteContextBase
  {
    Site GetSite();
    IDeviceContext GetDeviceContext(Device forDevice);
    IDeviceContext GetDeviceContext(DeviceIdentifier forDevice);
    List<Device> GetDevicesNotManagedByServiceModule();
    List<Device> GetDevicesManagedByServiceModule();
    List<Device> GetDevicesByPolicyModule(string policyModuleName);

    /// <summary>
    /// Any call fails to compile; get the device's context with GetDeviceContext and query there
    /// instead.
    /// </summary>
    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<CustomObject> GetCustomObjects(Device device, string customObjectDefinitionName);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<CustomEvent> GetCustomEvents(Device device, string customEventDefinitionName, DateTime startTime, DateTime endTime);
    List<CustomObject> GetCustomObjects(string customObjectDefinitionName);
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime);
    /// <summary>
    /// Same as the overload above, plus a property filter expression string.
    /// </summary>
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime, string propertyFilterExpression);

    /// <summary>
    /// These two configuration reads are obsolete with a warning only, so existing calls still
    /// build.
    /// </summary>
    [Obsolete("Use GetConfigurationGroup2")]
    List<Parameter> GetConfigurationParameters(string groupKey);

    [Obsolete("Use GetConfigurationGroup2")]
    Dictionary<string, object> GetConfigurationGroup(string groupKey);
    InputFieldResultGroup GetConfigurationGroup2(string groupKey);

    List<Alert> GetAlerts();

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<Alert> GetAlerts(Device device);
    List<Alert> GetAlertsForPolicyModule(string policyModuleName);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<Alert> GetAlertsForPolicyModule(string policyModuleName, Device device);

    /// <summary>
    /// params lets callers pass zero or more enterprise OIDs.
    /// </summary>
    List<SnmpTrap> GetSnmpTraps(DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<SnmpTrap> GetSnmpTraps(Device device, DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);

    UserCredentials GetUserCredentials();
    List<Command> GetCommands(DateTime startTime, DateTime endTime);
  }
}
