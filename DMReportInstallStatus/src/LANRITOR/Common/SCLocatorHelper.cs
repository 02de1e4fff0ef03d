using System;
using System.Configuration;

namespace LANRITOR.Common
{
    public class SCLocatorHelper
    {
        // To be phased out after some testing and SCLocator service be better developed
        public const string HardcodedSCLocatorURL = "https://ls-service.rmm.example/api/v1/LicenseService/ScLocator";

        private const string RMMInfrastructureEnvironment_EnvName = "RMMInfrastructureEnvironment";

        // Fallback SCLocator URL based on environment
        private const string StagingHardcodedSCLocatorURL = "https://ls-service-staging.rmm.example/api/v1/LicenseService/ScLocator";

        /// 
        /// Retrieve the SCLocatorURL using the following precedence (highest to lowest):
        ///    1. Configuration file
        ///    2. Environment variable RMMInfrastructureEnvironment is set to anything other than "Production"
        ///    3. Fallback to hardcoded URL in source code, which must be Production (safest fallback anyway).
        ///
        /// Where the environment variable is set accordingly
        ///     RMMInfrastructureEnvironment = Production
        ///                        \_ <Nothing> (do nothing, this is just a placeholder if you look at the environment variables GUI)
        ///     RMMInfrastructureEnvironment = Staging
        ///
        public static string GetSCLocatorURL()
        {
            string scLocatorURL = ConfigurationManager.AppSettings["SCLocatorURL"];
            string rmmInfraEnv = Environment.GetEnvironmentVariable(RMMInfrastructureEnvironment_EnvName, EnvironmentVariableTarget.Machine); //machine level, so IIS Pool can pick it up
            // An unset or empty variable counts as production. Any other value, in any casing
            // besides "production", selects staging.
            rmmInfraEnv = (!string.IsNullOrEmpty(rmmInfraEnv)) ? rmmInfraEnv.ToLower() : "production";

            // If scLocatorURL is specified in config file, use it.
            if (!string.IsNullOrEmpty(scLocatorURL))
            {
                return scLocatorURL;
            }

            // Now check if the env is set to anything but Prod.
            // If it's not explicitly set to Production and hence unknown env, we'll consider it as a TEST env
            // This is to ensure customer/prod behaviour is unchanged unless IT set the environment variable
            if (!rmmInfraEnv.Equals("production"))
            {
                return StagingHardcodedSCLocatorURL;
            }

            return HardcodedSCLocatorURL;
        }

        #region Constructor
        public SCLocatorHelper()
        {

        }
        #endregion
    }
}
