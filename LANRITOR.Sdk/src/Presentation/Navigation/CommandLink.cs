using System;

using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a Link to an outbound device command.
    /// </summary>
    public sealed class CommandLink : ActionLink
    {
        #region Private Attributes
        
        private bool _requiresUserInput;

        #endregion

        #region Public Attributes
        
        /// <summary>
        /// Name of the outbound device command.
        /// </summary>
        public string Command
        {
            get { return _name; }
        }

        /// <summary>
        /// Indicates whether or not the command requires user input.
        /// </summary>
        public bool RequiresUserInput
        {
            get { return _requiresUserInput; }
        }

        #endregion

        /// <summary>
        /// Construct a new CommandLink object.
        /// </summary>
        /// <param name="device">The device each instance of this action is run for.</param>
        /// <param name="command">The name of the Outbound Device Command.</param>
        /// <param name="displayText">The text that will appear in the hyperlink for clicking on.</param>
        public CommandLink(Device device, string command, string displayText)
            : base(device, command, displayText)
        {
            this._requiresUserInput = false;
        }

        /// <summary>
        /// Construct a new CommandLink object.
        /// </summary>
        /// <param name="device">The device each instance of this action is run for.</param>
        /// <param name="command">The name of the Outbound Device Command.</param>
        /// <param name="displayText">The text that will appear in the hyperlink for clicking on.</param>
        /// <param name="confirmationPrompt">The confirmation that will be provided upon click.</param>
        public CommandLink(Device device, string command, string displayText, string confirmationPrompt)
            : base(device, command, displayText, confirmationPrompt)
        {
            this._requiresUserInput = false;
        }

        /// <summary>
        /// Construct a new CommandLink object
        /// </summary>
        /// <param name="device">The device each instance of this action is run for.</param>
        /// <param name="command">The name of the Outbound Device Command.</param>
        /// <param name="displayText">The text that will appear in the hyperlink for clicking on.</param>
        /// <param name="requiresUserInput">Boolean value to to require user input for this action.</param>
        public CommandLink(Device device, string command, string displayText, bool requiresUserInput)
            : base(device, command, displayText)
        {
            this._requiresUserInput = requiresUserInput;
        }

        /// <summary>
        /// Construct a new CommandLink object
        /// </summary>
        /// <param name="device">The device each instance of this action is run for.</param>
        /// <param name="command">The name of the Outbound Device Command.</param>
        /// <param name="displayText">The text that will appear in the hyperlink for clicking on.</param>
        /// <param name="confirmationPrompt">The confirmation that will be provided upon click.</param>
        /// <param name="requiresUserInput">Boolean value to to require user input for this action.</param>
        public CommandLink(Device device, string command, string displayText, string confirmationPrompt, bool requiresUserInput)
            : base(device, command, displayText, confirmationPrompt)
        {
            this._requiresUserInput = requiresUserInput;
        }
    }
}
