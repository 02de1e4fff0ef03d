using System;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// Represents a key value pair for the user parameters.
    /// </summary>
    [Serializable]
    [Obsolete("Use classes in the LANRITOR.Sdk.Input namespace")]
    public sealed class Parameter
    {
        private string _parameterKey;
        private object _parameterValue;

        /// <summary>
        /// Parameter key
        /// </summary>
        public string ParameterKey { get { return _parameterKey; } }

        /// <summary>
        /// Value for parameter key
        /// </summary>
        public object Value { get { return _parameterValue; } }

        internal Parameter(string parameterKey, object parameterValue)
        {
            _parameterKey = parameterKey;
            _parameterValue = parameterValue;
        }
    }
}
