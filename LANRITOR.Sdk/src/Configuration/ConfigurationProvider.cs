using System;
using System.Collections.Generic;
using LANRITOR.Sdk.Credentials;
using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Input;
using ParameterDefinitionGroup = LANRITOR.Sdk.Configuration.ConfigurationGroupDefinition;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// The Configuration Provider is used by the Import Controller and Policy Controller
    /// to allow AMPs to define user configuration parameters for policies.  The provider
    /// returns an object containing a list of configuration parameters that are displayed to the 
    /// user.  When the configuration is selected for use in an import or policy, a list of
    /// these parameters are made available to the import or policy to execute with user 
    /// defined values.
    /// </summary>
    public abstract class ConfigurationProvider
    {
        /// <summary>
        /// Provide a collection of definitions of configuration groups needed for this policy.
        /// </summary>
        /// <remarks>
        /// Added to SDK in version 19.2.11.1.
        /// 
        /// Allows the use of input fields as configuration parameters.
        /// </remarks>
        public virtual List<ParameterDefinitionGroup> GetConfigurationParameters() { return null; }

        /// <summary>
        /// Provide a collection of the configuration parameters needed to be displayed on the form.
        /// </summary>
        [Obsolete("Use GetConfigurationDefinitionGroups")]
        public virtual List<ParameterGroupDefinition> GetConfigurationDefinition() { return null; }

        /// <summary>
        /// Used to validate the configuration for this provider.  For example, it would be used to ensure that
        /// a connection to a remote server can be established with the provided configuration parameters.
        /// </summary>
        /// <param name="ownershipLevel">The ownership level where the parameters are being validated.</param>
        /// <param name="parameters">The parameters for the given configuration.</param>
        [Obsolete("Use ValidateConfiguration(OwnershipLevel, IDictionary<string, UserParameterResult>")]
        public virtual ConfigurationState ValidateConfiguration(OwnershipLevel ownershipLevel, List<Parameter> parameters) { return ConfigurationState.CreateValidState(); }

        /// <summary>
        /// Used to validate the configuration for this provider.  For example, it would be used to ensure that
        /// a connection to a remote server can be established with the provided configuration parameters.
        /// </summary>
        /// <remarks>
        /// Added to SDK in version 19.2.11.1.
        /// 
        /// Allows the use of input fields as configuration parameters.
        /// </remarks>
        /// <param name="ownershipLevel">The ownership level where the parameters are being validated.</param>
        /// <param name="parameters">The parameters for the given configuration.</param>
        public virtual ConfigurationState ValidateConfiguration(OwnershipLevel ownershipLevel, Dictionary<string, InputFieldResultGroup> parameters) { return ConfigurationState.CreateValidState(); }

        /// <summary>
        /// This method is called just before the configuration parameters are saved to the database.  This is
        /// an AMP's chance to do any last-minute checks to determine if the configuration is valid.
        /// </summary>
        /// <param name="ownershipLevel">The ownership level at which the configuration parameters are being saved.</param>
        /// <param name="parameters">The actual values of the configuration parameters to be saved.</param>
        public virtual ConfigurationState PreSaveChanges(IConfigurationContext context, OwnershipLevel ownershipLevel, Dictionary<string, InputFieldResultGroup> parameters) { return ConfigurationState.CreateValidState(); }

        /// <summary>
        /// Providers should implement this method and return the required information
        /// for the K1000 to obtain user credentials.
        /// </summary>
        /// <remarks>
        /// Added to SDK in version 23.2.1.1.
        /// </remarks>
        public virtual CredentialsDefinition GetCredentialDefinition(IConfigurationContext context)
        {
            return null;
        }

        /// <summary>
        /// K1000 will call this method to validate credentials provided by user.
        /// Providers implement additional logic to validate credentials are usable
        /// with respect to the service to which they are requesting access.
        /// </summary>
        /// <remarks>
        /// Added to SDK in version 23.2.1.1.
        /// </remarks>
        public virtual ConfigurationState ValidateCredentials(UserCredentials credentials, IConfigurationContext context)
        {
            return ConfigurationState.CreateValidState();
        }

        /// <summary>
        /// Provider should return a valid access token.
        /// If the passed credentials are refreshable, provider may use them to obtain
        /// new access and return them to the host.  If the credentials are not refreshable,
        /// Provider must return <see cref="LANRITOR.Sdk.Credentials.UserCredentials.UtcExpiry"/>
        /// in the past.
        /// </summary>
        /// <remarks>
        /// Added to SDK in version 23.2.1.1.
        /// </remarks>
        /// <param name="credentialsToRefresh">Credentials the provider should validate</param>
        /// <param name="context">Configuration context</param>
        /// <returns>Refreshed credentials</returns>
        public virtual UserCredentials RefreshCredentials(UserCredentials credentialsToRefresh, IConfigurationContext context)
        {
            return credentialsToRefresh;
        }
    }
}
