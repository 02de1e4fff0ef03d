/*
 * Exposes a configuration section whose Rules property yields the collection of regex/replacement
 * comparison rule entries.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    public class ComparisonRulesSection : ConfigurationSection
    {
        [ConfigurationProperty("Rules")]
        public ComparisonRuleElementCollection Rules
        {
            get { return ((ComparisonRuleElementCollection)(base["Rules"])); }
        }
    }
}
