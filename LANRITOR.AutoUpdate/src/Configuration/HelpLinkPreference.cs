/*
 * Carries the SC version, language and culture that a caller passes to the help-link service to
 * choose a help, what's-new or EULA link.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Configuration
{
    [DataContract]
    [Serializable]
    public class HelpLinkPreference
    {
       
        /// <summary>
        /// TopicKey defaults to null when the caller names no topic; none of the arguments are
        /// checked here.
        /// </summary>
        public HelpLinkPreference(Version scVersion, string twoLetterISOLanguageName, string cultureName, string topicKey = null)
        {
            SCVersion = scVersion;
            TwoLetterISOLanguageName = twoLetterISOLanguageName;
            CultureName = cultureName;
            TopicKey = topicKey;
        }

        [DataMember]
        public Version SCVersion { get; set; }
        [DataMember]
        public string TwoLetterISOLanguageName { get; set; }
        [DataMember]
        public string CultureName { get; set; }
        [DataMember]
        public string TopicKey { get; set; }
    }
}
