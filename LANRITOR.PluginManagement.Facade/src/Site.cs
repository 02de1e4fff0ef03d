using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a site.
    /// The SiteGuid can be used to locate the site from the
    /// database
    /// </summary>
    public class Site
    {
        /// <summary>
        /// Get/Set this sites guid.
        /// </summary>
        public Guid SiteGuid 
        {
            // The Guid locates the site in the database. SiteID is a separate numeric key, and
            // GetSite accepts either.
            get;
            set;
        }

        /// <summary>
        /// Get/Set this sites id.
        /// </summary>
        public int SiteID
        {
            get;
            set;
        }

        /// <summary>
        /// Get/Set this sites friendly name.
        /// </summary>
        public string FriendlyName
        {
            // Only for display.
            get;
            set;
        }
    }
}
