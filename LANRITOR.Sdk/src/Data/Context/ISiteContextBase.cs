/*
 * Holds the members shared by ISiteContext and IMultiSiteContext, which both extend it, so code
 * taking this type works at either scope. It covers device lookup, custom objects and events,
 * configuration reads, alerts, SNMP traps, credentials and commands over a time window.
 * Device-specific overloads carry Obsolete with the error flag, so calls to them do not compile
 * and device data must come from GetDeviceContext.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Configuration;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  public interface ISiteContextBase
  {
    /// <summary>
    /// A device's context is reachable from a Device object or from a DeviceIdentifier.
    /// </summary>
    IDeviceContext GetDeviceContext(Device forDevice);
    IDeviceContext GetDeviceContext(DeviceIdentifier forDevice);
    List<Device> GetDevicesNotManagedByServiceModule();
    List<Device> GetDevicesManagedByServiceModule();
    List<Device> GetDevicesByPolicyModule(string policyModuleName);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<CustomObject> GetCustomObjects(Device device, string customObjectDefinitionName);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<CustomEvent> GetCustomEvents(Device device, string customEventDefinitionName, DateTime startTime, DateTime endTime);
    List<CustomObject> GetCustomObjects(string customObjectDefinitionName);
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime);
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime, string propertyFilterExpression);

    /// <summary>
    /// Older configuration reads; obsolete with a warning only, superseded by
    /// GetConfigurationGroup2 below.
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
    /// Filters traps by time window and generic type; params allows zero or more enterprise OIDs.
    /// </summary>
    List<SnmpTrap> GetSnmpTraps(DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<SnmpTrap> GetSnmpTraps(Device device, DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);

    UserCredentials GetUserCredentials();
    List<Command> GetCommands(DateTime startTime, DateTime endTime);
  }
}
