using System.Collections.Generic;

namespace AddInView
{
    /// <summary>
    /// Functions implemented by polling monitor.
    /// </summary>
    public interface IPollingMonitor
    {
        /// <summary>
        /// Invoked to perform polling at the interval as indicated in the add-in configuration file
        /// </summary>
        void Poll();

        /// <summary>
        /// Pass in new configuration properties for this add-in instance at point of start of monitor execution
        /// Add-ins are expected to store this information.
        /// </summary>
        /// <param name="keyValuePairs">The list of key value pairs.</param>
        void Update(Dictionary<string, object> keyValuePairs);
    }
}
