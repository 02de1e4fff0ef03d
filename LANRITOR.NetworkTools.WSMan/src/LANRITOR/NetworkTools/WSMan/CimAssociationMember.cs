using System.Collections.Generic;
using System.Text;

namespace LANRITOR.NetworkTools.WSMan
{
    /// <summary>
    /// Identifies one endpoint of a WMI association by its resource URI plus key selectors; the
    /// selectors are used together to pick out the instance.
    /// </summary>
    public class CimAssociationMember
    {
        public string Name { get; set; }
        public string ResourceURI { get; set; }
        public Dictionary<string, string> Selectors { get; set; }
        public CimAssociationMember(string name)
        {
            Name = name;
            Selectors = new Dictionary<string, string>();
        }
        /// <summary>
        /// Keeps the first value given for a key; a later call with the same key is ignored rather
        /// than throwing or overwriting.
        /// </summary>
        public void AddSelector(string key, string value)
        {
            if(!Selectors.ContainsKey(key))
            {
                Selectors.Add(key, value);
            }
        }
        /// <summary>
        /// One line for the name and URI, then one tab-indented line per selector.
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(string.Format("Name({0}) ResourceURI({1})", Name, ResourceURI));
            foreach (KeyValuePair<string, string> kvp in Selectors)
            {
                s.AppendLine();
                s.Append(string.Format("\t\t selector: name({0}) value({1})", kvp.Key, kvp.Value));
            }
            return s.ToString();
        }
    }

}
