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
            var state = new ConfigurationState() { _configValid = false, _message = message };
            return state;
        }

        public static ConfigurationState CreateValidState()
        {
            var state = new ConfigurationState() { _configValid = true, _message = null };
            return state;
        }
    }
}
