/*
 * Carries one command for an extension as a GUID, a name and string arguments, all set by the
 * constructor; the base extension's default ExecuteCommand passes the name and arguments on to the
 * older string-and-dictionary overload.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    public class Command
    {
        private readonly Guid commandGuid;
        private string commandName;
        private Dictionary<string, string> arguments;

        public Guid CommandGuid
        {
            get
            {
                return commandGuid;
            }
        }

        public string CommandName
        {
            get
            {
                return commandName;
            }
        }

        /// <summary>
        /// Returns the same dictionary given to the constructor, not a copy, so changes made
        /// through either reference show in both.
        /// </summary>
        public Dictionary<string, string> Arguments
        {
            get
            {
                return arguments;
            }
        }

        public Command(Guid commandGuid, string commandName, Dictionary<string, string> arguments)
        {
            this.commandGuid = commandGuid;
            this.commandName = commandName;
            this.arguments = arguments;
        }
    }
}
