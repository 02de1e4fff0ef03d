/*
 * Holds a key with a primary URL and an optional fallback URL, the record that the redirect
 * service reads and writes.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Configuration
{
    /// <summary>
    /// Data object to hold key-value pair of redirection urls
    /// </summary>
    [DataContract]
    [Serializable]
    public class RedirectLocation
    {
        /// <summary>
        /// Chains to the three-argument constructor with a null fallback URL.
        /// </summary>
        public RedirectLocation(string key, string primaryUrl) : this(key, primaryUrl, null) { }

        public RedirectLocation(string key, string primaryUrl, string fallbackUrl)
        {
            Key = key;
            PrimaryUrl = primaryUrl;
            FallbackUrl = fallbackUrl;
        }
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string PrimaryUrl { get; set; }
        [DataMember]
        public string FallbackUrl { get; set; }
    }
}
