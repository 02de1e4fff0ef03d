using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a class that contains a plugin command. Each command should 
    /// contain a specific method that performs the command.
    /// </summary>
    [Serializable]
    public abstract class PluginCommand<T> : PluginCommand
    {

        /// <summary>
        /// An object containing the commands parameters.
        /// </summary>
        protected T commandData;

        /// <summary>
        /// Sets the parameters for this command.
        /// </summary>
        internal void SetCommandData(T commandData)
        {
            // Internal, so only this assembly can set the parameters after the command is
            // constructed.
            this.commandData = commandData;
        }

        /// <summary>
        /// Create an instance of this class. 
        /// </summary>
        public PluginCommand() { }

        /// <summary>
        /// Create an instance of this class, and sets the parameters for this command.
        /// </summary>
        public PluginCommand(T commandData)
        {
            // Stored as given. A null value is kept, so Run must check for it.
            this.commandData = commandData;
        }
    }
}
