using System;
using System.Collections.Generic;

using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a Link to an service module extension.
    /// </summary>
    [Serializable]
    public sealed class AutomatedTaskLink : MWLink
    {
        #region Private Attributes

        internal Dictionary<string, string> _parameters = null;
        
        // Device instance affected by the script
        private Device _device;
        // Name of the script
        private string _scriptName;
        // Display text of the link
        private string _displayText;
        // prompted confirmation message when clicked
        private string _confirmationPrompt;

        #endregion

        #region Public Attributes

        /// <summary>
        /// Name of the Service Module Extension API to call
        /// </summary>
        public string ScriptName
        {
            get { return _scriptName; }
        }

        /// <summary>
        /// Device associated with this action link
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// List of string key value pairs that will be passed as parameters to the Service Module Extension API call
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Display Text of this action link
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
        }

        /// <summary>
        /// Confirmation Prompting for onclick
        /// </summary>
        public string ConfirmationPrompt
        {
            get { return _confirmationPrompt; }
        }

        #endregion

        /// <summary>
        /// Constructs a new automated task server link.
        /// </summary>
        /// <param name="device">The device associated with the automated task</param>
        /// <param name="scriptName">The name of the script to run (not the page).</param>
        /// <param name="displayText">The text to display for the Automated Task Link.</param>
        public AutomatedTaskLink(Device device, string scriptName, string displayText)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(scriptName))
            {
                throw new ArgumentNullException("scriptName");
            }

            if (string.IsNullOrEmpty(displayText))
            {
                throw new ArgumentNullException("displayText");
            }

            this._parameters = new Dictionary<string, string>();
            this._scriptName = scriptName;
            this._device = device;
            this._displayText = displayText;
        }

        /// <summary>
        /// Constructs a new automated task server link.
        /// </summary>
        /// <param name="device">The device associated with the automated task</param>
        /// <param name="scriptName">The name of the script to run (not the page).</param>
        /// <param name="displayText">The text to display for the Automated Task Link.</param>
        /// <param name="confirmationPrompt">The prompting message upon click for confirmation.</param>
        public AutomatedTaskLink(Device device, string scriptName, string displayText, string confirmationPrompt)
            : this(device, scriptName, displayText)
        {
            this._confirmationPrompt = confirmationPrompt;
        }
    }
}
