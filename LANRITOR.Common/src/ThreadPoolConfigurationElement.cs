using System.Configuration;

namespace LANRITOR.Common
{
    /// <summary>
    /// One pool of the ThreadPools section:
    /// &lt;ThreadPoolSettings name="pool"&gt;&lt;add key="StartThreadCount" value="5"/&gt;&lt;add key="MaxThreadCount" value="50"/&gt;&lt;/ThreadPoolSettings&gt;
    /// </summary>
    public class ThreadPoolConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("", IsDefaultCollection = true)]
        public KeyValueConfigurationCollection ThreadPoolSettings
        {
            get { return (KeyValueConfigurationCollection)this[""]; }
        }
    }
}
