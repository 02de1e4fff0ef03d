/*
 * Reads configuration entries that each carry a required Regex and a required Replacement
 * attribute, and gathers them in an add/remove/clear collection. Each entry is keyed by its Regex
 * text.
 */
using System.Configuration;

namespace LANRITOR.Common
{
    public class ComparisonRuleElement : ConfigurationElement
    {
        [ConfigurationProperty("Regex", IsRequired = true)]        
        public string Regex
        {
            get
            {
                // IsRequired means a rule entry without a Regex attribute is rejected when the
                // section is read.
                return ((string)(base["Regex"]));
            }
        }

        [ConfigurationProperty("Replacement", IsRequired = true)]        
        public string Replacement
        {
            get
            {
                return ((string)(base["Replacement"]));
            }
        }
    }

    [ConfigurationCollection(typeof(ComparisonRuleElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ComparisonRuleElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ComparisonRuleElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The pattern text is the key the collection uses to tell entries apart.
            return (element as ComparisonRuleElement).Regex;
        }
    }
}
