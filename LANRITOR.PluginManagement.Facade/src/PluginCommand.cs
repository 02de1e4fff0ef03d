using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a class that contains a plugin command. Each command should 
    /// contain a specific method that performs the command.
    /// </summary>
    [Serializable]
    public abstract class PluginCommand
    {
        /// <summary>
        /// Identifies the OM a command belongs to. It is empty until someone sets it.
        /// </summary>
        private Guid omGuid;

        public Guid OMGuid
        {
            get { return omGuid; }
            // The setter is public so the sender can stamp the target before the command is
            // serialized.
            set { omGuid = value; }
        }

        /// <summary>
        /// Performs the command.
        /// </summary>
        public abstract void Run();
    }
}
