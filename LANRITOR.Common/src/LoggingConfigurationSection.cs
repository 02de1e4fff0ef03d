/*
 * Reads the optional attributes of the logging configuration section. These are the overload and
 * normal-load thresholds, an interval in minutes, and an application name, and each falls back to
 * its declared default when the attribute is absent.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    public class LoggingConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("OverloadThreshold", IsRequired = false, DefaultValue = 1000)]
        public int OverloadThreshold
        {
            get { return (int)this["OverloadThreshold"]; }
        }

        [ConfigurationProperty("NormalLoadThreshold", IsRequired = false, DefaultValue = 750)]
        public int NormalLoadThreshold
        {
            get { return (int)this["NormalLoadThreshold"]; }
        }

        [ConfigurationProperty("IntervalInMinutes", IsRequired = false, DefaultValue = 1)]
        public int IntervalInMinutes
        {
            get { return (int)this["IntervalInMinutes"]; }
        }

        [ConfigurationProperty("Application", IsRequired = false, DefaultValue = "Unknown")]
        public MWApplication Application
        {
            // The stored text is parsed by name into MWApplication, and Enum.Parse throws if it
            // names no member. With no attribute set, the default "Unknown" is parsed.
            get { return (MWApplication)System.Enum.Parse(typeof(MWApplication), this["Application"].ToString()); }
        }
    }
}
