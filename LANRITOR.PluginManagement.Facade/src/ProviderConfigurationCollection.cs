/*
 * Collection of provider entries, keyed by Name, that ApplicationContext scans for its provider.
 */
using System.Configuration;

namespace LANRITOR.PluginManagement.Facade
{
    public class ProviderConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ProviderConfigurationElement();
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // AddRemoveClearMap lets configuration files use add, remove and clear entries.
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Name is the key, so remove entries match providers by Name.
            return ((ProviderConfigurationElement)element).Name;
        }
    }
}
