using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Input;
using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk
{
    /// <summary>
    /// Represent a handler that can execute actions.
    /// </summary>
    public class CommandHandler
    {
        /// <summary>
        /// Execute the action command.
        /// </summary>
        /// <param name="context">The LANRITOR context to use.</param>
        /// <param name="command">The action command.</param>
        /// <param name="args">The action arguments dictionary.</param>
        /// <returns>The ActionResult message defining the results of the action</returns>
        [Obsolete("Use ExecuteCommand(ICommandContext, string, Dictionary<string, string>, Dictionary<string, UserParameterResultGroup>")]
        public virtual ActionResult ExecuteCommand(ICommandContext context, string command, Dictionary<string, string> args)
        {
            //return defaulted to failure, messages should be put in by the overridden method
            return new ActionResult() { Success = false, Message = "No ExecuteCommand method not defined" };
        }

        /// <summary>
        /// Execute the action command.
        /// </summary>
        /// <param name="context">The LANRITOR context to use.</param>
        /// <param name="command">The action command.</param>
        /// <param name="args">The action arguments dictionary.</param>
        /// <param name="userInput">The values retrieved from the user based on the input field definitions</param>
        /// <returns>The ActionResult message defining the results of the action</returns>
        public virtual ActionResult ExecuteCommand(ICommandContext context, string command, Dictionary<string, string> args, Dictionary<string, InputFieldResultGroup> userInput)
        {
            //return defaulted to failure, messages should be put in by the overridden method
            return new ActionResult() { Success = false, Message = "No ExecuteCommand method not defined" };
        }

        /// <summary>
        /// Gets the user input required by the command handler arguments
        /// </summary>
        /// <param name="command">The action command.</param>
        /// <param name="args">The action arguments dictionary.</param>
        /// <returns>The user input required to perform the action.</returns>
        public virtual List<InputFieldDefinitionGroup> GetUserInputDefinition(string command, Dictionary<string, string> args)
        {
            throw new NotImplementedException();
        }
    }
}
