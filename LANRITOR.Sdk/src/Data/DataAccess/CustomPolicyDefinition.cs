using System.Collections.Generic;
using LANRITOR.Sdk.Configuration;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a custom policy type.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 19.2.11.1.
    /// </remarks>
    public class CustomPolicyDefinition
    {
        /// <summary>
        /// Gets or sets the user-friendly name of the type of policy.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Indicates whether the type of policy supports applying to servers automatically.
        /// </summary>
        public bool SupportsAutoApplication { get; set; }

        /// <summary>
        /// Indicates whether the type of policy only supports WMI-based devices.
        /// </summary>
        public bool WmiOnly { get; set; }

        /// <summary>
        /// Gets or sets a list of configuration parameter definitions for the type of policy.
        /// </summary>
        public List<ConfigurationGroupDefinition> ConfigParamDefs { get; set; }

        /// <summary>
        /// Instantiates an instance of the CustomPolicyDefinition class.
        /// </summary>
        /// <param name="typeName">The user-friendly name of the type of policy.</param>
        /// <param name="supportsAutoApplication">Indicates whether the type of policy supports applying to servers automatically.</param>
        /// <param name="wmiOnly">Indicates whether the type of policy only supports WMI-based devices.</param>
        public CustomPolicyDefinition(string typeName, bool supportsAutoApplication, bool wmiOnly)
        {
            this.TypeName = typeName;
            this.SupportsAutoApplication = supportsAutoApplication;
            this.WmiOnly = wmiOnly;
            this.ConfigParamDefs = new List<ConfigurationGroupDefinition>();
        }

        /// <summary>
        /// Instantiates an instance of the CustomPolicyDefinition class.
        /// </summary>
        /// <param name="typeName">The user-friendly name of the type of policy.</param>
        /// <param name="supportsAutoApplication">Indicates whether the type of policy supports applying to servers automatically.</param>
        /// <param name="wmiOnly">Indicates whether the type of policy only supports WMI-based devices.</param>
        /// <param name="configParamDefs">A list of configuration parameter definitions for the type of policy.</param>
        public CustomPolicyDefinition(string typeName, bool supportsAutoApplication, bool wmiOnly, List<ConfigurationGroupDefinition> configParamDefs) : this(typeName, supportsAutoApplication, wmiOnly)
        {
            this.ConfigParamDefs = new List<ConfigurationGroupDefinition>(configParamDefs);
        }

    }
}
