using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a class used as this command's
    /// parameters. It must contain a default constructor.
    /// </summary>
    [Serializable]
    public class CommandData
    {
        /// <summary>
        /// The parameterless constructor is needed because the class comment requires one for each
        /// command data type.
        /// </summary>
        public CommandData()
        {
            
        }
    }
}
