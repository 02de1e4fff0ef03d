using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// A plugin can act upon the result of a monitoring script. The actions
    /// can be such things as notifications to the user, logging, and so on.
    /// </summary>
    public interface IMonitor
    {

        /// <summary>
        /// This method is called each time the trend monitoring script
        /// is run on a target device. The script output in StdOut is passed 
        /// to the plugin. This method is responsible for doing any
        /// logging, notifications or anything based upon the data that passed
        /// to this method.
        /// </summary>
        /// <param name="targetDeviceGuid">The target devices guid</param>
        /// <param name="stdOut">The script output</param>
        void ProcessScriptResult(Guid targetDeviceGuid, string stdOut);
    }
}
