using System.Collections.Generic;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// The MonitoringAlertingProvider is used by the Monitoring engine
    /// to configure monitored settings and to apply alert rule criteria to received events.
    /// </summary>
    public abstract class MonitoringAlertingProvider
    {
        /// <summary>
        /// Define the configuration parameters that are used for monitoring by this definition type.
        /// </summary>
        /// <param name="monitorDefinitionName">Type definition of monitor</param>
        public virtual List<ConfigurationGroupDefinition> GetMonitoringConfigurationParameters(string monitorDefinitionName) { return null; }


        /// <summary>
        /// Define the configuration parameters that are used to create an alert rule for the monitored values.
        /// </summary>
        /// <param name="monitorDefinitionName">Type definition of the monitor</param>
        /// <param name="monitor">Monitored section of settings for the configuration</param>
        public virtual List<ConfigurationGroupDefinition> GetAlertRuleConfigurationParameters(string monitorDefinitionName, MonitorConfiguration monitor) { return null; }


        /// <summary>
        /// Validates the Alert Rule parameters provided by the user for this Monitoring Configuration Definition name
        /// </summary>
        /// <param name="monitorDefinitionName">Type definition of the monitor</param>
        /// <param name="monitor">Monitored section of settings for the configuration</param>
        /// <param name="alertAttributes">The rule as configured by the user to apply to monitored values.</param>
        public virtual ConfigurationState ValidateAlertRuleConfiguration(string monitorDefinitionName, MonitorConfiguration monitor, Dictionary<string, object> alertAttributes) { return ConfigurationState.CreateValidState(); }


        /// <summary>
        /// Provides a user-friendly name for a monitoring definition.
        /// </summary>
        /// <param name="monitorDefinitionName">The monitoring definition name that identifies a monitoring function.</param>
        public virtual string GetMonitorDefinitionLabel(string monitorDefinitionName) { return null; }


        /// <summary>
        /// Provides a formatted text string of relevant alert data.
        /// </summary>
        public virtual AlertDetails GetFormattedAlertDetails(string alertDefinitionName, Dictionary<string, object> alertAttributes) { return null; }


        /// <summary>
        /// Provides a formatted text string of the alert rule as configured by the user.
        /// </summary>
        public virtual string GetAlertRuleDescriptionText(string alertDefinitionName, Dictionary<string, object> alertRuleAttributes) { return null; }
    }
}
