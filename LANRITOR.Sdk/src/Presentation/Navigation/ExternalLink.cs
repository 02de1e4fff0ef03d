using System;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// A link to external webpage.
    /// </summary>
    [Serializable]
    public sealed class ExternalLink : MWLink
    {
        #region Private Attributes

        private string _url;
        private string _displayText;
        
        #endregion

        #region Public Attributes

        /// <summary>
        /// URL of the external webpage.
        /// </summary>
        public string Url
        {
            get { return _url; }
        }

        /// <summary>
        /// Display Text of this link.
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
        }

        #endregion

        /// <summary>
        /// Constructs a new external MWLink object.
        /// </summary>
        /// <param name="url">The external url to link to.</param>
        /// <param name="displayText">The text that will appear in the hyperlink for clicking on.</param>
        public ExternalLink(string url, string displayText)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                throw new FormatException("The URL is incorrectly formatted. " +
                    "It must be an absolute URL.");
            }
            if (string.IsNullOrEmpty(displayText))
            {
                throw new ArgumentNullException("displayText");
            }

            this._url = url;
            this._displayText = displayText;
        }
    }
}
