using System.Collections.Generic;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles PatchServer tenant configuration
    /// </summary>
    public interface ITenantConfigService
    {
        /// <summary>
        /// Gets the configuration parameters.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetConfigParams();

        /// <summary>
        /// Gets the configuration parameter.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <returns></returns>
        string GetConfigParam(string paramName);

        /// <summary>
        /// Sets the configuration parameter.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        void SetConfigParam(string paramName, string value);
    }
}
