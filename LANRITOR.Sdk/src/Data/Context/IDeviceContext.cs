/*
 * Reads the data held for one device: its device record, operating system, Windows services,
 * installed software, Windows events, syslogs, performance and SNMP counters with their data
 * points, SNMP traps, custom objects and events, alerts, commands, alert rules, credentials and
 * configuration. Site and multisite contexts hand out instances through GetDeviceContext, so
 * per-device reads go through this interface. Configuration can be read in three forms, and the
 * two older ones are marked obsolete in favour of GetConfigurationGroup2.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Configuration;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Data.DataAccess;
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Data.Context
{
  public interface IDeviceContext
  {
    Device GetDevice();

    OperatingSystem GetOperatingSystem();
    List<WindowsService> GetWindowsServices();
    List<ApplicationSoftware> GetApplicationSoftware();
    /// <summary>
    /// Each later overload adds one more filter after startTime: the event log, then the source,
    /// then the event ID.
    /// </summary>
    List<WindowsEvent> GetWindowsEvents(DateTime startTime);
    List<WindowsEvent> GetWindowsEvents(DateTime startTime, string eventLog);
    List<WindowsEvent> GetWindowsEvents(DateTime startTime, string eventLog, string source);
    List<WindowsEvent> GetWindowsEvents(DateTime startTime, string eventLog, string source, int eventID);
    /// <summary>
    /// The widest event query; unlike the overload above, eventID is nullable and a nullable
    /// severity is added.
    /// </summary>
    List<WindowsEvent> GetWindowsEvents(DateTime startTime, string eventLog, string source, int? eventID, WindowsEvent.SeverityLevel? severity);
    List<Syslog> GetSyslogs(DateTime startTime, DateTime endTime);
    List<Syslog> GetSyslogs(DateTime startTime, DateTime endTime, Syslog.FacilityType? facilitytype, Syslog.SeverityType? severityType);
    List<CollectedPerformanceCounter> GetCollectedPerformanceCounters();
    List<PerformanceCounterDataPoint> GetPerformanceCounterDataPoints(DateTime startTime, DateTime endTime, string categoryName, string instanceName, string counterName);
    List<CollectedSnmpCounter> GetCollectedSnmpCounters();
    List<SnmpCounterDataPoint> GetSnmpCounterDataPoints(DateTime startTime, DateTime endTime, string oid);
    /// <summary>
    /// params lets callers list zero or more enterprise OIDs after the trap type.
    /// </summary>
    List<SnmpTrap> GetSnmpTraps(DateTime startTime, DateTime endTime, GenericTrapType trapType, params string[] enterpriseOids);
    List<CustomObject> GetCustomObjects(string customObjectDefinitionName);
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime);
    List<CustomEvent> GetCustomEvents(string customEventDefinitionName, DateTime startTime, DateTime endTime, string propertyFilterExpression);

    /// <summary>
    /// Obsolete without the error flag, so calls still compile but raise a warning.
    /// </summary>
    [System.Obsolete("Use GetConfigurationGroup2")]
    List<Parameter> GetConfigurationParameters(string groupKey);

    [System.Obsolete("Use GetConfigurationGroup2")]
    Dictionary<string, object> GetConfigurationGroup(string groupKey);
    InputFieldResultGroup GetConfigurationGroup2(string groupKey);

    List<Alert> GetAlerts();
    List<Alert> GetAlertsForPolicyModule(string policyModuleName);
    /// <summary>
    /// Get a list of the policy names that belong to the active site / device and are playing out from a suite
    /// </summary>
    /// <returns>a list of policy names</returns>
    List<string> GetAppliedPolicyNames();


    UserCredentials GetUserCredentials();

    bool HasPolicyModule(string policyModuleName);
    List<Command> GetCommands(DateTime startTime, DateTime endTime);
    List<AlertRule> GetAlertRules(string customMonitorDefinitionName);
  }
}
