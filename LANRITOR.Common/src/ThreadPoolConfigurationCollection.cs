/*
 * Defines the ThreadPools configuration section that the MwThreadPool constructor reads. The
 * section holds a ThreadPoolConfiguration collection of ThreadPoolSettings elements keyed by their
 * Name. GetThreadPoolSettings finds the element for a given pool name.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    public class ThreadPoolSettingsSection : System.Configuration.ConfigurationSection
    {
        [ConfigurationProperty("ThreadPoolConfiguration", IsDefaultCollection = false)]
        public ThreadPoolConfigurationCollection ThreadPoolConfigurationCollection
        {
            get
            {
                return (ThreadPoolConfigurationCollection)this["ThreadPoolConfiguration"];
            }
        }
    }

    /// <summary>
    /// Collection of thread pool settings keyed by pool name.
    /// </summary>
    public class ThreadPoolConfigurationCollection : ConfigurationElementCollection
    {

        public ThreadPoolConfigurationCollection()
        {

        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ThreadPoolConfigurationElement();
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            // With BasicMap, elements appear directly under the ElementName tag, with no add,
            // remove or clear directives.
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get
            {
                return ("ThreadPoolSettings");
            }
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The element's Name is its key, so BaseGet can look up settings by pool name.
            return ((ThreadPoolConfigurationElement)element).Name;
        }

        public ThreadPoolConfigurationElement GetThreadPoolSettings(string name)
        {
            // BaseGet returns null when no element has that name, which the pool constructor takes
            // to mean no override.
            return (ThreadPoolConfigurationElement)BaseGet(name);
        }
    }
}
