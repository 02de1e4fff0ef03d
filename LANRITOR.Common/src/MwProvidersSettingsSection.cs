/*
 * Defines the configuration section that lists provider mappings as a keyed collection of
 * MwProviderConfigurationElement items, plus an empty abstract base for providers.
 * ProvidersManager reads this section to map interface names to implementation types.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    /// <summary>
    /// The protected constructor means only subclasses can be instantiated. The class declares no
    /// members.
    /// </summary>
    public abstract class MwProviderBase
    {
        protected MwProviderBase()
        {
        }
    }

        
    public class MwProvidersSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("MwProviders", IsDefaultCollection = false)]
        public MwProviderConfigurationCollection MwProviders
        {
            get
            {
                MwProviderConfigurationCollection detectors =
                (MwProviderConfigurationCollection)this["MwProviders"];
                return detectors;
            }
        }
    }

    public class MwProviderConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new MwProviderConfigurationElement();
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // AddRemoveClearMap lets the configuration use add, remove and clear entries, and
                // a second add with an existing name is rejected when the section loads.
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by Name, which is what remove and duplicate detection compare.
            return ((MwProviderConfigurationElement)element).Name;
        }
    }
}
