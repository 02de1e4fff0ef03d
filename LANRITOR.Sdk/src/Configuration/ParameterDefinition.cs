using System;
using System.Text.RegularExpressions;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// Defines a user parameter for a given import or policy.
    /// </summary>
    [Serializable]
    [Obsolete("Use LANRITOR.Sdk.Input.UserParameterDefinition")]
    public sealed class ParameterDefinition
    {
        private string _parameterKey;
        private string _parameterLabel;
        private object _defaultValue;
        private string _toolTip;
        private ParameterType _dataType;
        private bool _isRequired;

        /// <summary>
        /// Parameter key
        /// </summary>
        public string ParameterKey { get { return _parameterKey; } }

        /// <summary>
        /// Parameter (label) name
        /// </summary>
        public string ParameterLabel { get { return _parameterLabel; } }

        /// <summary>
        /// Default value for parameter
        /// </summary>
        public object DefaultValue { get { return _defaultValue; } set { _defaultValue = value; } }

        /// <summary>
        /// Parameter tool tip
        /// </summary>
        public string ToolTip { get { return _toolTip; } }

        /// <summary>
        /// Parameter type
        /// </summary>
        public ParameterType DataType { get { return _dataType; } }

        /// <summary>
        /// Indicates whether a value for this parameter is required
        /// </summary>
        public bool IsRequired { get { return _isRequired; } }

        /// <summary>
        /// Creates a ParameterDefinition instance using the specified values without validation.
        /// </summary>
        /// <param name="parameterKey">Parameter key.</param>
        /// <param name="parameterLabel">Parameter name.</param>
        /// <param name="dataType">Parameter data type.</param>
        /// <param name="isRequired">Is parameter required?</param>
        public ParameterDefinition(string parameterKey, string parameterLabel, ParameterType dataType, bool isRequired) :
            this(parameterKey, parameterLabel, null, null, dataType, isRequired)
        {
        }

        /// <summary>
        /// Creates a ParameterDefinition instance using the specified values without validation.
        /// </summary>
        /// <param name="parameterKey">Parameter key.</param>
        /// <param name="parameterLabel">Parameter name.</param>
        /// <param name="toolTip">Parameter tool tip.</param>
        /// <param name="dataType">Parameter data type.</param>
        /// <param name="isRequired">Is parameter required?</param>
        public ParameterDefinition(string parameterKey, string parameterLabel, ParameterType dataType, string toolTip,
            bool isRequired) : this(parameterKey, parameterLabel, null, toolTip, dataType, isRequired)
        {
        }

        /// <summary>
        /// Creates a ParameterDefinition instance using the specified values. 
        /// </summary>
        /// <param name="parameterKey">Parameter key.</param>
        /// <param name="parameterLabel">Parameter name.</param>
        /// <param name="defaultValue">Default value for this parameter.</param>
        /// <param name="toolTip">Parameter tool tip.</param>
        /// <param name="dataType">Parameter data type.</param>
        /// <param name="isRequired">Is parameter required?</param>
        /// <exception cref="ArgumentException">Parameter 'key' does not meet the required format.</exception>
        public ParameterDefinition(string parameterKey, string parameterLabel, object defaultValue, string toolTip,
            ParameterType dataType, bool isRequired)
        {
            if (!Regex.IsMatch(parameterKey, "^[a-zA-Z][a-zA-Z0-9_]*$"))
            {
                throw new ArgumentException(
                    "'parameterKey' must start with a letter and can only contain alphanumeric and '_' characters");
            }

            _parameterKey = parameterKey;
            _parameterLabel = parameterLabel;
            _defaultValue = defaultValue;
            _toolTip = toolTip;
            _dataType = dataType;
            _isRequired = isRequired;
        }
    }
}
