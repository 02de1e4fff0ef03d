using System;
using

LANRITOR.Sdk.Data.Context;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Represents a parameter definition, i.e. a key value pair and type.  All fields on a GetInput call must
    /// be <see cref="ValueFieldDefinition{T}"/>s.
    /// </summary>
    public sealed partial class StringFieldDefintion : InputFieldDefinition
    {

        private readonly bool _isSecure;

        /// <summary>Gets the value of this parameter.</summary>
        public String StringValue { get { return DefaultValue as String; } }

        /// <summary>Gets a value indicating whether this parameter is secure - i.e., should be presented to the user as a password.</summary>
        public bool IsSecure { get { return _isSecure; } }

        /// <summary>Maximum length for the text box in chars.  Defaults to 256</summary>
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                _maxLength = value;
            }
        }
        private int _maxLength = 256;
        private bool _readonly = false;

        /// <summary>Indicates whether the text box is readonly.  Defaults to false.</summary>
        public bool ReadOnly
        {
            get
            {
                return _readonly;
            }
            set
            {
                _readonly = value;
            }
        }

        /// <summary>
        /// Constructs a new <see cref="StringFieldDefintion"/> with an empty string as the default value.
        /// </summary>
        /// <param name="parameterKey">The parameter key, i.e. the name by which this parameter is referenced in <see cref="IPropertySettings"/>.</param>
        /// <param name="parameterLabel">The label to present for this parameter to the user.</param>
        /// <param name="toolTip">A tool tip to display to the user, when the user hovers over the parameter on input.</param>
        /// <param name="isRequired">Indicates whether a value is required for this parameter - i.e., whether the user must enter a value.</param>
        /// <param name="isSecure">Indicates whether the field should be presented as a secure field (for passwords, etc.).</param>
        public StringFieldDefintion(String parameterKey, String parameterLabel, String toolTip, bool isRequired, bool isSecure = false)
            : base(parameterKey, parameterLabel, toolTip, isRequired, null, true)
        {
            _isSecure = isSecure;
        }

        /// <summary>
        /// Constructs a new <see cref="StringFieldDefintion"/>.
        /// </summary>
        /// <param name="parameterKey">The parameter key, i.e. the name by which this parameter is referenced in <see cref="IPropertySettings"/>.</param>
        /// <param name="parameterLabel">The label to present for this parameter to the user.</param>
        /// <param name="toolTip">A tool tip to display to the user, when the user hovers over the parameter on input.</param>
        /// <param name="isRequired">Indicates whether a value is required for this parameter - i.e., whether the user must enter a value.</param>
        /// <param name="isSecure">Indicates whether the field should be presented as a secure field (for passwords, etc.).</param>
        /// <param name="defaultValue">The default value of this string input field.</param>
        public StringFieldDefintion(String parameterKey, String parameterLabel, String toolTip, bool isRequired, bool isSecure, String defaultValue)
            : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue, true)
        {
            _isSecure = isSecure;
        }

        /// <summary>
        /// Constructs a new <see cref="StringFieldDefintion"/>.
        /// </summary>
        /// <param name="parameterKey">The parameter key, i.e. the name by which this parameter is referenced in <see cref="IPropertySettings"/>.</param>
        /// <param name="parameterLabel">The label to present for this parameter to the user.</param>
        /// <param name="toolTip">A tool tip to display to the user, when the user hovers over the parameter on input.</param>
        /// <param name="isRequired">Indicates whether a value is required for this parameter - i.e., whether the user must enter a value.</param>
        /// <param name="isSecure">Indicates whether the field should be presented as a secure field (for passwords, etc.).</param>
        /// <param name="defaultValue">The default value of this string input field.</param>
        /// <param name="visible">Indicates whether the input field should be renderer in the UI dialogue</param>
        public StringFieldDefintion(String parameterKey, String parameterLabel, String toolTip, bool isRequired, bool isSecure, String defaultValue, bool visible)
            : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue, visible)
        {
            _isSecure = isSecure;
        }
    }
}
