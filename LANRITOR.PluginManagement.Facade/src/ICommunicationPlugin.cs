using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// This interface must be implemented by each
    /// communication plugin. 
    /// </summary>
    public interface ICommunicationPlugin
    {
        /// <summary>
        /// Load the plugin.
        /// </summary>
        void Load();

        /// <summary>
        /// Get the version of the plugin
        /// </summary>
        Version GetVersion();
    }
}
