using System;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// A link to a service module extension page.
    /// </summary>
    [Obsolete("Use PageLink class")]
    public sealed class ServiceModulePageLink : MWLink
    {
        #region Private Attributes
        
        private string _pageName;
        private string _args;

        #endregion

        #region Public Attributes

        /// <summary>
        /// The name of the Service Module extension page to link to
        /// </summary>
        public string PageName
        {
            get { return this._pageName;}
        }

        /// <summary>
        /// The arguments to pass to the service module extension.
        /// </summary>
        public string Args
        {
            get { return this._args; }
        }
        #endregion

        /// <summary>
        /// Constructs
        /// </summary>
        [Obsolete("Use PageLink class", true)]
        public ServiceModulePageLink(string pageName)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                throw new ArgumentNullException("pageName");
            }
            this._pageName = pageName;
        }

        [Obsolete("Use PageLink class", true)]
        public ServiceModulePageLink(string pageName, string args)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                throw new ArgumentNullException("pageName");
            }
            this._pageName = pageName;
            this._args = args;
        }
    }
}
