using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// This interface must be implemented by each
    /// plugin. Each plugin lives in an assembly
    /// and must have a Load(), Unload() and IPluginInfo
    /// function. The Load is called by the directory
    /// monitor when it detects a new plugin assembly and unload
    /// when the plugin assembly is deleted. The 
    /// IPluginInfo function returns information about the plugin 
    /// </summary>
    public interface IMonitoringPlugin
    {
        /// <summary>
        /// Load the plugin.
        /// </summary>
        void Load();

        /// <summary>
        /// Create the monitor instance.
        /// </summary>
        IMonitor CreateMonitor();

        /// <summary>
        /// Get the version of the plugin
        /// </summary>
        Version GetVersion();

        /// <summary>
        /// Get the name of the plugin type.
        /// This must uniquely identify each plugin type.
        /// 
        /// </summary>
        string GetPluginTypeName();
    }
}
