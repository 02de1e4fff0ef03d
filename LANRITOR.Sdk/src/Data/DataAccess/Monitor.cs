using System.Collections.Generic;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a monitoring configuration settings.
    /// </summary>
    public class Monitor
    {
        private string title;
        private string description;
        private string policyModuleName;
        private string monitorTypeDefinitionName;
        private Dictionary<string, object> attributes = null;
        private AlertRule alertRule;
        private PollingInterval pollingInterval;
        private bool enabled;

        /// <summary>
        /// Monitor configuration title.
        /// </summary>
        public string Title { get { return title; } }

        /// <summary>
        /// Description of what the monitor is used for.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Module name of SDK provider that provides the monitoring configuration parameters and performs monitoring tasks.
        /// </summary>
        public string PolicyModuleName { get { return policyModuleName; } }

        /// <summary>
        /// Identifies the monitor definition type
        /// </summary>
        public string MonitorTypeDefinitionName { get { return monitorTypeDefinitionName; } }

        /// <summary>
        /// Polling interval for monitor
        /// </summary>
        public PollingInterval PollingInterval { get { return pollingInterval; } }

        /// <summary>
        /// Indicates the monitor is enabled.
        /// </summary>
        public bool Enabled { get { return enabled; } }

        /// <summary>
        /// Collection of monitoring configurations.
        /// </summary>
        public Dictionary<string, object> Attributes { get { return attributes; } }

        /// <summary>
        /// Alerting rule.
        /// </summary>
        public AlertRule AlertRule {  get { return alertRule; } }

        /// <summary>
        /// Initializes a monitor configuration object.
        /// </summary>
        /// <param name="title">Monitor name</param>
        /// <param name="description">Description of what the monitor is used for.</param>
        /// <param name="policyModuleName">Policy module name.</param>
        /// <param name="monitorTypeDefinitionName">Monitor type definition name</param>
        /// <param name="attributes">Monitoring configuration attributes.</param>
        /// <param name="alertRule">Alerting rule.</param>
        /// <param name="enabled">Indicates monitor is enabled.</param>
        /// <param name="pollingInterval">Expression for polling interval.</param>
        public Monitor(string title, string description, string policyModuleName, string monitorTypeDefinitionName, Dictionary<string, object> attributes, AlertRule alertRule, bool enabled = true, PollingInterval pollingInterval = PollingInterval.Fifteenminutes) {

            this.title = title;
            this.description = description;
            this.policyModuleName = policyModuleName;
            this.monitorTypeDefinitionName = monitorTypeDefinitionName;
            this.pollingInterval = pollingInterval;
            this.enabled = enabled;
            this.attributes = attributes;
            this.alertRule = alertRule;

        }


        /// <summary>
        /// Initializes a monitor configuration object.
        /// </summary>
        /// <param name="title">Monitor name</param>
        /// <param name="description">Description of what the monitor is used for.</param>
        /// <param name="policyModuleName">Policy module name.</param>
        /// <param name="monitorTypeDefinitionName">Monitor type definition name</param>
        /// <param name="attributes">Monitoring configuration attributes.</param>
        /// <param name="enabled">Indicates monitor is enabled.</param>
        /// <param name="pollingInterval">Expression for polling interval.</param>
        public Monitor(string title, string description, string policyModuleName, string monitorTypeDefinitionName, Dictionary<string, object> attributes, bool enabled = true, PollingInterval pollingInterval = PollingInterval.Fifteenminutes)
        {

            this.title = title;
            this.description = description;
            this.policyModuleName = policyModuleName;
            this.monitorTypeDefinitionName = monitorTypeDefinitionName;
            this.pollingInterval = pollingInterval;
            this.enabled = enabled;
            this.attributes = attributes;
        }

        /// <summary>
        /// Initializes a monitor configuration object.
        /// </summary>
        /// <param name="title">Monitor name</param>
        /// <param name="description">Description of what the monitor is used for.</param>
        /// <param name="policyModuleName">Policy module name.</param>
        /// <param name="monitorTypeDefinitionName">Monitor type definition name</param>
        /// <param name="enabled">Indicates monitor is enabled.</param>
        /// <param name="pollingInterval">Expression for polling interval.</param>
        public Monitor(string title, string description, string policyModuleName, string monitorTypeDefinitionName, bool enabled = true, PollingInterval pollingInterval = PollingInterval.Fifteenminutes)
        {

            this.title = title;
            this.description = description;
            this.policyModuleName = policyModuleName;
            this.monitorTypeDefinitionName = monitorTypeDefinitionName;
            this.pollingInterval = pollingInterval;
            this.enabled = enabled;
            this.attributes = new Dictionary<string,object>();
        }


        /// <summary>
        /// Add an attribute and value for monitoring configuration
        /// </summary>
        /// <param name="attributeName">name of monitoring config attribute</param>
        /// <param name="attributeValue">value of monitoring config attribute</param>
        public void AddAttribute(string attributeName, object attributeValue)
        {
            if(this.attributes == null)
            {
                this.attributes = new Dictionary<string, object>();
            }
            if (!this.attributes.ContainsKey(attributeName))
            {
                this.attributes.Add(attributeName, attributeValue);
            }
        }

        /// <summary>
        /// Set the alert rule for the monitoring configuration
        /// </summary>
        /// <param name="alertRule">Specifies the rule by which alerts are generated</param>
        public void SetAlertRule(AlertRule alertRule)
        {
            this.alertRule = alertRule;
        }

    }
}
