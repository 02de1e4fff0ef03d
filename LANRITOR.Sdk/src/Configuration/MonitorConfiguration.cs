using System.Collections.Generic;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// Defines settings for monitoring
    /// </summary>
    public class MonitorConfiguration
    {
        private string title;
        private string description;
        private string monitorTypeDefinitionName;
        private Dictionary<string, object> attributes = null;

        /// <summary>
        /// Title of monitoring configuration
        /// </summary>
        public string Title { get { return title; } }

        /// <summary>
        /// Description of the monitoring configuration.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Monitor definition type name
        /// </summary>
        public string MonitorTypeDefinitionName { get { return monitorTypeDefinitionName; } }

        /// <summary>
        /// Collection of monitoring attributes
        /// </summary>
        public Dictionary<string, object> Attributes { get { return attributes; } }

        internal MonitorConfiguration(string title, string description, string monitorTypeDefinitionName, Dictionary<string, object> attributes)
        {
            this.title = title;
            this.description = description;
            this.monitorTypeDefinitionName = monitorTypeDefinitionName;
            this.attributes = attributes;
        }
    }
}
