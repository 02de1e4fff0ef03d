using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    using LANRITOR.Sdk.Data;
    using LANRITOR.Sdk.Data.Context;


    public abstract class ActionLink : MWLink
    {
        private Device _device;

        /// <summary>
        /// Gets the device used to generate this link.
        /// </summary>
        public Device Device { get { return _device; } }
        
        /// <summary>
        /// Gets the Key/value pairs to identify the target module, page, or report displayed.
        /// </summary>
        public Dictionary<string, string> Parameters { get { return _parameters; } }


        public string DisplayText { get { return _displayText; } }
        public string ConfirmationPrompt { get { return _confirmationPrompt; } }

        internal Dictionary<string, string> _parameters;
        internal string _name;
        private string _displayText;
        private string _confirmationPrompt;

        /// <summary>
        /// Creates an action link with given device, name and display text. 
        /// </summary>
        /// <param name="device">The device used to generate this link</param>
        /// <param name="name">The name of the action</param>
        /// <param name="displayText">The text of the link</param>
        public ActionLink(Device device, string name, string displayText)
        {
            _parameters = new Dictionary<string, string>();
            _device = device;
            _name = name;
            _displayText = displayText;
        }

        /// <summary>
        /// Creates an action link with given device, name, display text, and confirmation prompt message.
        /// </summary>
        /// <param name="device">The device used to generate this link</param>
        /// <param name="name">The name of the action</param>
        /// <param name="displayText">The text of the link</param>
        /// <param name="confirmationPrompt">The text that should be confirmed by the user before such an action takes place</param>
        public ActionLink(Device device, string name, string displayText, string confirmationPrompt) : this(device, name, displayText) 
        {
            _confirmationPrompt = confirmationPrompt;
        }
    }
}
