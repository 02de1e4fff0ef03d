using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Represents the antiquated concept of a grouping of devices.
    /// </summary>
    [Serializable]
    public class Site
    {
        internal SiteIdentifier ident;
        internal Dictionary<string, object> attributes;

        /// <summary>
        /// Gets the unique identifier associated with this instance.
        /// </summary>
        public SiteIdentifier Ident
        {
            get
            {
                return ident;
            }
        }

        /// <summary>
        /// Gets the collection of attribute name-value pairs associated with this site.
        /// </summary>
        public Dictionary<string, object> Attributes
        {
            get
            {
                return attributes;
            }
        }

        /// <summary>
        /// Adds the specified attributes.
        /// </summary>
        /// <remarks>
        /// Only new or updated attributes are stored.  It is not necessary to pass 
        /// all attributes, and it is not necessary to pass the same attributes as
        /// previous calls.
        /// </remarks>
        /// <param name="attributes">The attributes.</param>
        public void AddAttributes(Dictionary<string, object> attributes)
        {
            foreach (KeyValuePair<string, object> kvPair in attributes) {
                if (this.attributes.ContainsKey(kvPair.Key)) {
                    this.attributes[kvPair.Key] = kvPair.Value;
                } else {
                    this.attributes.Add(kvPair.Key, kvPair.Value);
                }
            }
        }

        internal Site(SiteIdentifier siteIdentifier) : this(siteIdentifier, new Dictionary<string, object>())
        {}

        internal Site(SiteIdentifier siteIdentifier, Dictionary<string, object> attributes)
        {
            this.ident = siteIdentifier;
            this.attributes = attributes;
        }
    }
}
