/*
 * Exposes a configuration element's three required attributes, Interface, Type and Name, as
 * read-only string properties that read through the base indexer.
 */
using System.Configuration;

namespace LANRITOR.PluginManagement.Facade
{
    public class ProviderConfigurationElement : ConfigurationElement
    {

        /// <summary>
        /// IsRequired makes loading the configuration fail when this attribute is absent.
        /// </summary>
        [ConfigurationProperty("Interface", IsRequired = true)]
        public string Interface
        {
            get => (string)this["Interface"];
        }

        [ConfigurationProperty("Type", IsRequired = true)]
        public string Type
        {
            get => (string)this["Type"];
        }

        [ConfigurationProperty("Name", IsRequired = true)]
        public string Name
        {
            get => (string)this["Name"];
        }
    }
}
