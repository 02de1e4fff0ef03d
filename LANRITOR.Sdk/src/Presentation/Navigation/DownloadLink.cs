using System;
using System.Text.RegularExpressions;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a download link to file to the client.
    /// </summary>
    [Serializable]
    public sealed class DownloadLink : MWLink
    {
        #region Private Attributes

        private string _displayText;
        private string _fileName;
        private LANRITOR.Sdk.Data.Device _device;
        private LANRITOR.Sdk.Data.Site _site;

        #endregion

        #region Public Attributes

        /// <summary>
        /// The display text for the Download Link.
        /// </summary>
        internal string DisplayText
        {
            get { return _displayText; }
        }

        /// <summary>
        /// The file name of the file to download.
        /// </summary>
        internal string FileName
        {
            get { return _fileName; }
        }
        
        /// <summary>
        /// The device for downloading device files.
        /// </summary>
        internal LANRITOR.Sdk.Data.Device Device
        {
            get
            {
                return _device;
            }
        }
        
        /// <summary>
        /// The site for downloading site files.
        /// </summary>
        internal LANRITOR.Sdk.Data.Site Site
        {
            get
            {
                return _site;
            }
        }

        #endregion

        /// <summary>
        /// Constructs a Download File link.
        /// </summary>
        /// <param name="displayText">The display text for the Download link.</param>
        /// <param name="fileName">The name of the file to download.  Valid characters for this file
        /// are the English alphabet, numbers, and the following: -_. regardless of case.  Valid
        /// characters are constrained by the regex "^[a-zA-Z0-9-_.]*$".</param>
        public DownloadLink(string displayText, string fileName)
        {
            if (string.IsNullOrEmpty(displayText))
            {
                throw new ArgumentNullException("displayText");
            }
            
            var regex = new Regex(@"^[a-zA-Z0-9-_.]*$");
            if (!regex.IsMatch(fileName))
            {
                throw new ArgumentException("fileName can only contain letters, number, \"-\", \"_\", and \".\"");
            }

            this._displayText = displayText;
            this._fileName = fileName;
        }

        /// <summary>
        /// Constructs a Download File link.
        /// </summary>
        /// <param name="displayText">The display text for the Download link.</param>
        /// <param name="fileName">The name of the file to download.  Valid characters for this file
        /// are the English alphabet, numbers, and the following: -_. regardless of case.  Valid
        /// characters are constrained by the regex "^[a-zA-Z0-9-_.]*$".</param>
        /// <param name="device">The device for device files.</param>
        public DownloadLink(string displayText, string fileName, LANRITOR.Sdk.Data.Device device) :
            this(displayText, fileName)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            this._device = device;
            this._site = null;
        }
        
        /// <summary>
        /// Constructs a Download File link.
        /// </summary>
        /// <param name="displayText">The display text for the Download link.</param>
        /// <param name="fileName">The name of the file to download.  Valid characters for this file
        /// are the English alphabet, numbers, and the following: -_. regardless of case.  Valid
        /// characters are constrained by the regex "^[a-zA-Z0-9-_.]*$".</param>
        /// <param name="site">The site for site files.</param>
        public DownloadLink(string displayText, string fileName, LANRITOR.Sdk.Data.Site site) :
            this(displayText, fileName)
        {
            if (site == null)
            {
                throw new ArgumentNullException("site");
            }

            this._device = null;
            this._site = site;
        }
    }
}
