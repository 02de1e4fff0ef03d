using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Contains a collection of features, allowing access to various core
    /// APIs of the Managed Workplace solution. 
    /// </summary>
    public interface IMonitoringContext
    {
        /// <summary>
        /// Gets or sets data about the monitoring context on a per-execution basis.
        /// </summary>
        /// <remarks>
        /// Monitoring extension scripts can use this property to save context-specific 
        /// information between executions of the script. An instance of the 
        /// <see cref="IMonitoringContext"/> class is created before each execution, 
        /// so this property provides a means of storing and retrieving inter-execution
        /// state information.
        /// </remarks>
        object State { get; set; }

        /// <summary>
        /// Determines whether the specified device is currently up or down.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>True if the device up; otherwise, false if the device is down.</returns>
        [Obsolete("Use GetDevice().DeviceStatus", true)]
        bool IsDeviceUp(Device device);

        /// <summary>
        /// Gets the specified device information, such as the IP address or DNS name.
        /// </summary>
        /// <param name="device">The device to evaluate.</param>
        /// <returns>The <see cref="DeviceInfo"/> instance.</returns>
        [Obsolete("Use GetDevice()", true)]
        DeviceInfo GetDeviceInfo(Device device);

        /// <summary>
        /// Gets the <see cref="Device"/> represented by this
        /// <see cref="IMonitoringContext"/> instance.
        /// </summary>
        /// <returns>The configured <see cref="Device"/> instance.</returns>
        Device GetDevice();

        /// <summary>
        /// Adds or updates the specified custom objects.
        /// </summary>
        /// <param name="customObjects">The set of custom objects.</param>
        void AddOrUpdateCustomObjects(List<CustomObject> customObjects);

        /// <summary>
        /// Synchronizes the entire pool of custom objects that correspond to the specified devices.  Any
        /// <see cref="CustomObject"/> instances with the same name that are not included in the list will
        /// be deleted.
        /// </summary>
        /// <param name="customObjects">The pool of custom objects.</param>
        void SynchronizeCustomObjects(List<CustomObject> customObjects);

        /// <summary>
        /// Synchronizes the entire pool of custom objects that correspond to the specified devices.  Any
        /// <see cref="CustomObject"/> instances with the same name that are not included in the list will
        /// be deleted.
        /// </summary>
        /// <param name="customObjects">The pool of custom objects.</param>
        void SynchronizeCustomObjects(params CustomObject[] customObjects);

        /// <summary>
        /// Deletes all <see cref="CustomObject"/> instances with a matching name.
        /// </summary>
        /// <param name="withName">The name.</param>
        void DeleteAllCustomObjects(string withName);

        /// <summary>
        /// Gets the specified custom object <see cref="Device"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="objectName">Name of the custom object.</param>
        /// <returns>A list of custom objects.</returns>
        [Obsolete("Use GetCustomObject(string)", true)]
        List<CustomObject> GetCustomObject(Device device, string objectName);

        /// <summary>
        /// Gets a list of the custom objects for all devices which match the specified name.
        /// </summary>
        /// <param name="objectName">Name of the custom object.</param>
        /// <returns>A list of custom objects.</returns>
        List<CustomObject> GetCustomObject(string objectName);

        /// <summary>
        /// Gets a list of the custom objects for all devices.
        /// </summary>
        /// <param name="objectName">Name of the custom object.</param>
        /// <param name="propertiesToInclude">A list of properties to include. </param>
        /// <returns>A list of custom objects.</returns>
        List<CustomObject> GetCustomObject(string objectName, List<string> propertiesToInclude);

        /// <summary>
        /// Triggers an event for the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="properties">The properites.</param>
        /// <param name="utcTimeStamp">The date/time in UTC notated as milliseconds since the epoch.</param>
        [Obsolete("CreateEvent(string, Dictionary<string, object>, DateTime)", true)]
        void CreateEvent(Device device, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp);

        /// <summary>
        /// Triggers an event for the device associated with this context instance.
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="properties"></param>
        /// <param name="utcTimeStamp"></param>
        void CreateEvent(string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp);

        /// <summary>
        /// Creates an alert/event for each <see cref="CustomObject"/> specified.
        /// </summary>
        /// <param name="customObjects">The custom objects.</param>
        void CreateEventsFromCustomObjects(List<CustomObject> customObjects);

        /// <summary>
        /// Executes the given script for the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="script">The script.</param>
        /// <param name="type">The type of script, VBScript, CommandLine, PowerShell or UnixShell.</param>
        /// <param name="args">Arguments to be passed to the script. </param>
        /// <returns></returns>
        [Obsolete("ExecuteScript(string, ScriptType, params string[])", true)]
        ScriptResult ExecuteScript(Device device, string script, ScriptType type, params string[] args);

        /// <summary>
        /// Executes the given script.
        /// </summary>
        /// <param name="script">The script code as a text string.</param>
        /// <param name="type">The type of script, VBScript or CommandLine.</param>
        /// <param name="args">Optional arguments to be passed to the script. </param>
        /// <returns></returns>
        [Obsolete("Use ExecuteScript(Script script) instead.", false)]
        ScriptResult ExecuteScript(string script, ScriptType type, params string[] args);

        /// <summary>
        /// Executes the given script.
        /// </summary>
        /// <param name="script">The validated <see cref="Script"/> instance to execute.</param>
        /// <returns>The <see cref="ScriptResult"/> instance.</returns>
        ScriptResult ExecuteScript(Script script);

        /// <summary>
        /// Gets an instance of an <see cref="IWmiProvider"/>.
        /// </summary>
        /// <returns>The available <see cref="IWmiProvider"/> instance.</returns>
        IWmiProvider GetWmiProvider();

        /// <summary>
        /// Gets an instance of an <see cref="ISnmpProvider"/>.
        /// </summary>
        /// <returns>The available <see cref="ISnmpProvider"/> instance.</returns>
        ISnmpProvider GetSnmpProvider();

        /// <summary>
        /// Gets an instance of an <see cref="IPowershellProvider"/>.
        /// </summary>
        /// <returns>The available <see cref="IPowershellProvider"/> instance.</returns>
        IPowershellProvider GetPowershellProvider();

        /// <summary>
        /// Gets an instance of an <see cref="IVirtualizationProvider"/>.
        /// </summary>
        /// <returns>The available <see cref="IVirtualizationProvider"/> instance.</returns>
        IVirtualizationProvider GetVirtualizationProvider();

        /// <summary>
        /// Gets the configuration parameters for the specified group.
        /// </summary>
        /// <param name="groupKey">The unique name for the configuration group.</param>
        /// <returns>
        /// The available configuration parameter name/values, if any.
        /// If none, returns an empty collection.
        /// </returns>
        Dictionary<string, object> GetConfigurationGroup(string groupKey);

        /// <summary>
        /// Gets the specified configuration parameters for the group.
        /// </summary>
        /// <param name="groupKey">The unique name for the configuration group.</param>
        /// <param name="parameterKeys">The unique parameter names.</param>
        /// <returns>
        /// The available configuration parameters.
        /// If none, returns an empty collection.
        /// </returns>
        Dictionary<string, object> GetConfigurationParameters(string groupKey, List<string> parameterKeys);

        /// <summary>
        /// Saves the configuration parameters to the specified configuration group.
        /// </summary>
        /// <remarks>
        /// Only new or updated parameters are stored.  It is not necessary to pass 
        /// all parameters, and it is not necessary to pass the same parameters as
        /// previous calls.
        /// </remarks>
        /// <param name="groupKey">The unique name for the configuration group.</param>
        /// <param name="parameters">The list of parameters.</param>
        void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameters);

        /// <summary>
        /// Gets the alert rules that are represented by the supplied type.
        /// </summary>
        /// <param name="type">The identifier of the type that the desired alert rules are associated with.</param>
        /// <returns></returns>
        List<AlertRule> GetAlertRules(string type);

        /// <summary>
        /// Gets the alert rules that are represented by the supplied type with the supplied alert rule attributes applied to the result set.
        /// </summary>
        /// <param name="type">The identifier of the type that the desired alert rules are associated with.</param>
        /// <param name="alertRuleAttributesFilter">A collection of attribute name/value conditions that filter the result set.</param>
        /// <returns></returns>        
        List<AlertRule> GetAlertRules(string type, Dictionary<string, object> alertRuleAttributesFilter);

        /// <summary>
        /// Publishes a result for an evaluated AlertRule.
        /// </summary>
        /// <param name="type">The identifier of the type that applies to this alert rule result.</param>
        /// <param name="alertConditionResult">The alert condition result.</param>
        void PublishAlertConditionResult(string type, AlertConditionResult alertConditionResult);

        /// <summary>
        /// Publishes a batch of one or more results for an evaluated AlertRule.
        /// </summary>
        /// <param name="type">The identifier of the type that applies to this alert rule result.</param>
        /// <param name="alertConditionResults">The collection of alert condition results.</param>
        void PublishAlertConditionResults(string type, List<AlertConditionResult> alertConditionResults);

        /// <summary>
        /// Gets an instance of an <see cref="ISiteContext"/>.
        /// </summary>
        /// <returns>The <see cref="ISiteContext"/> instance.</returns>
        ISiteContext GetSiteContext();
    }
}
