/*
 * Resolves the SC locator URL. A non-empty "SCLocatorURL" appSetting wins outright. Otherwise the
 * machine-level RMMInfrastructureEnvironment variable chooses between the staging and production
 * constants.
 */
using System.Configuration;
using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Helper class to resolve the SC locator URL from configuration or the RMM environment
    /// </summary>
    public class SCLocatorHelper
    {
        public const string HardcodedSCLocatorURL = "https://ls-service.rmm.example/api/v1/LicenseService/ScLocator";
        const string RMMInfrastructureEnvironment_EnvName = "RMMInfrastructureEnvironment";
        const string StagingHardcodedSCLocatorURL = "https://ls-service-staging.rmm.example/api/v1/LicenseService/ScLocator";

        public static string GetSCLocatorURL()
        {
            string SCLocatorURLConfigValue = ConfigurationManager.AppSettings["SCLocatorURL"];
            // Only the machine scope is read, so a user- or process-level variable of the same
            // name has no effect.
            string rmmEnvVariableValue = Environment.GetEnvironmentVariable(SCLocatorHelper.RMMInfrastructureEnvironment_EnvName,
                                                                                 EnvironmentVariableTarget.Machine);
            // An unset or empty variable counts as production, and lowercasing lets "Production"
            // match as well.
            rmmEnvVariableValue = !string.IsNullOrEmpty(rmmEnvVariableValue) ? rmmEnvVariableValue.ToLower() : "production";
            if (!string.IsNullOrEmpty(SCLocatorURLConfigValue))
            {
                return SCLocatorURLConfigValue;
            }
            else
            {
                // Any other value, such as "staging" or "dev", selects the staging URL.
                if (!rmmEnvVariableValue.Equals("production"))
                {
                    return StagingHardcodedSCLocatorURL;
                }
                return SCLocatorHelper.HardcodedSCLocatorURL;
            }
        }
    }
}
