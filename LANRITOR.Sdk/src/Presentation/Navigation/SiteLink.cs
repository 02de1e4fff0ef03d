using System;

using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Behaves like a DeviceLink, but for sites instead.
    /// </summary>
    [Serializable]
    [Obsolete("Use PageLink class")]
    public sealed class SiteLink : MWLink
    {
        #region Private Attributes
        
        private Site _site;
        private string _page;
        
        #endregion

        #region Public Attributes

        /// <summary>
        /// Site for this link
        /// </summary>
        public Site Site
        {
            get { return _site; }
        }

        /// <summary>
        /// Service Module page for the link.
        /// </summary>
        public string PageName
        {
            get { return _page; }
        }
        #endregion

        /// <summary>
        /// Constructs a new MWLink MWLink objects to Service Center site pages.
        /// </summary>
        /// <param name="site">The site to link to.</param>
        /// <param name="pageName">The service module page to link to.</param>
        [Obsolete("Use PageLink class", true)]
        public SiteLink(Site site, string pageName)
        {
            if (site == null)
            {
                throw new ArgumentNullException("site");
            }

            this._site = site;
            this._page = pageName;
        }

        [Obsolete("Use PageLink class", true)]
        public SiteLink(Site site)
        {
            this._site = site;
            this._page = null;
        }
    }
}
