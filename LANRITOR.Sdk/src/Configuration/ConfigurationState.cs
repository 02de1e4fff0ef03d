/*
 * Holds the outcome of a validation as a validity flag and a message. The private constructor
 * means instances come only from the two factories, and no member changes them afterwards.
 */
using LANRITOR.Sdk.Input;

namespace LANRITOR.Sdk.Configuration
{
    public sealed class ConfigurationState
    {
        private bool _configValid;
        private string _message;

        private ConfigurationState() { }

        public bool ConfigValid { get { return _configValid; } }
        public string ErrorMessage { get { return _message; } }

        public static ConfigurationState CreateFailedState(string message)
        {
            return new ConfigurationState() { _configValid = false, _message = message };
        }

        public static ConfigurationState CreateValidState()
        {
            // A valid state always reports a null ErrorMessage.
            return new ConfigurationState() { _configValid = true, _message = null };
        }
    }
}
