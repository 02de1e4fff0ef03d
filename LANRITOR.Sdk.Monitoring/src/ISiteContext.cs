using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Contains a collection of features for monitoring extensions to use
    /// that are specific to the antiquated "site" concept.
    /// </summary>
    public interface ISiteContext
    {
        /// <summary>
        /// Gets the <see cref="Site"/> represented by this
        /// <see cref="ISiteContext"/> instance.
        /// </summary>
        /// <returns>The configured <see cref="Site"/> instance.</returns>
        Site GetSite();

        /// <summary>
        /// Gets a list of the custom objects for the given name.
        /// </summary>
        /// <param name="objectName">Name of the custom object.</param>
        /// <returns>A list of custom objects.</returns>
        List<CustomObject> GetCustomObjects(string objectName);

        /// <summary>
        /// Gets an instance of <see cref="IMonitoringContext"/>.
        /// </summary>
        /// <param name="forDevice">
        /// The identifier of the device that the 
        /// <see cref="IMonitoringContext"/> instance is
        /// to work against.
        /// </param>
        /// <returns>The available <see cref="IMonitoringContext"/> 
        /// instance.</returns>
        IMonitoringContext GetMonitoringContext(DeviceIdentifier forDevice);

        /// <summary>
        /// Gets the configuration parameters for the specified group.
        /// </summary>
        /// <param name="groupKey">The unique name for the configuration group.</param>
        /// <returns>
        /// The available configuration parameter name/values, if any.
        /// If none, returns an empty collection.
        /// </returns>
        Dictionary<string, object> GetConfigurationGroup(string groupKey);

        /// <summary>
        /// Saves the configuration parameters to the specified configuration group.
        /// </summary>
        /// <remarks>
        /// Only new or updated parameters are stored.  It is not necessary to pass 
        /// all parameters, and it is not necessary to pass the same parameters as
        /// previous calls.
        /// </remarks>
        /// <param name="groupKey">The unique name for the configuration group.</param>
        /// <param name="parameters">The list of parameters.</param>
        void SaveConfigurationParameters(string groupKey, Dictionary<string, object> parameters);
    }
}
