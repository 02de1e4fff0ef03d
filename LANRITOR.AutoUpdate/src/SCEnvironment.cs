/*
 * Describes an SC install that is sent with marketing message requests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate
{
    [DataContract]
    public class SCEnvironment
    {
        public SCEnvironment()
        {
            // Starts with an empty locale map so ToString works on a new instance.
            ActiveLocales = new Dictionary<string, bool>();
        }

        [DataMember]
        public Dictionary<string, bool> ActiveLocales { get; set; }
        [DataMember]
        public bool IsHosted { get; set; }
        [DataMember]
        public string InstallKey { get; set; }
        
        public override string ToString()
        {
            // Shows the first locale whose flag is true as the default; if no flag is true, the
            // key prints as empty.
            return string.Format("Install Key: {0} | IsHosted: {1} | Default Locale: {2}", InstallKey, IsHosted, ActiveLocales.FirstOrDefault(al => al.Value).Key);
        }
    }
}
