/*
 * Reads three required string attributes of a configuration element, each fetched through the base
 * ConfigurationElement indexer by its attribute name.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    public class MwProviderConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// The indexer key in each getter must match its ConfigurationProperty name exactly.
        /// </summary>
        [ConfigurationProperty("Interface", IsRequired = true)]
        public string Interface
        {
            get { return (string)this["Interface"]; }
        }

        [ConfigurationProperty("Type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["Type"]; }
        }

        [ConfigurationProperty("Name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["Name"]; }
        }
    }
}
