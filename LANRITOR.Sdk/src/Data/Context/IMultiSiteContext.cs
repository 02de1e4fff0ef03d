/*
 * Gives data access across many sites at once. It extends ISiteContextBase, and many of its
 * members repeat base signatures, which a single public method in an implementing class satisfies
 * for both declarations. Per-site work goes through GetSiteContext, which returns an ISiteContext,
 * and per-device work goes through GetDeviceContext. Site-specific and device-specific overloads
 * marked obsolete with the error flag cannot be called at all, so callers must first obtain the
 * narrower context.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Configuration;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  public interface IMultiSiteContext : ISiteContextBase
  {
    MultiSite GetMultiSite(string hostTableName, string guestTableName);
    /// <summary>
    /// Two ways to reach a site's context: from a Site object or from a SiteIdentifier.
    /// </summary>
    ISiteContext GetSiteContext(Site forSite);
    ISiteContext GetSiteContext(SiteIdentifier forSite);
    List<Site> GetSitesNotManagedByServiceModule();
    List<Site> GetSitesManagedByServiceModule();

    /// <summary>
    /// The true argument makes any call a compile error; call GetSiteContext(site) and then that
    /// context's own GetCustomObjects.
    /// </summary>
    [Obsolete("Use GetSiteContext(Site) to get site or device specific data", true)]
    List<CustomObject> GetCustomObjects(Site site, string customObjectDefinitionName);

    [Obsolete("Use GetSiteContext(Site) to get site or device specific data", true)]
    List<CustomEvent> GetCustomEvents(Site site, string customEventDefinitionName, DateTime startTime, DateTime endTime);

    [Obsolete("Use GetSiteContext(Site) to get site or device specific data", true)]
    List<Alert> GetAlerts(Site site);
    [Obsolete("Use GetSiteContext(Site) to get site or device specific data", true)]
    List<Alert> GetAlertsForPolicyModule(string policyModuleName, Site site);
    [Obsolete("Use GetSiteContext(Site) to get site or device specific data", true)]
    List<SnmpTrap> GetSnmpTraps(Site site, DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);


    /// <summary>
    /// Configuration saves at device, site or multisite scope, picked by overload; unlike
    /// IConfigurationContext, none of them takes a group key.
    /// </summary>
    void SaveConfigurationParameters(DeviceIdentifier forDevice, Dictionary<string, object> parameters);
    void SaveConfigurationParameters(SiteIdentifier forSite, Dictionary<string, object> parameters);
    void SaveConfigurationParameters(Dictionary<string, object> parameters);

    /// <summary>
    /// These device members repeat ISiteContextBase exactly, so both declarations map to the same
    /// implementation.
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
    /// Obsolete only with a warning: the older list and dictionary reads still compile beside
    /// GetConfigurationGroup2.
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
    /// params accepts zero or more enterprise OIDs after the trap type.
    /// </summary>
    List<SnmpTrap> GetSnmpTraps(DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);

    [Obsolete("Use GetDeviceContext(Device) to get device specific data", true)]
    List<SnmpTrap> GetSnmpTraps(Device device, DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);
    UserCredentials GetUserCredentials();
    List<Command> GetCommands(DateTime startTime, DateTime endTime);
  }
}
