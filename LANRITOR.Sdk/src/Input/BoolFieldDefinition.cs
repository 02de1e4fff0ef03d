/*
 * Checkbox input field whose optional default is stored in the base DefaultValue.
 */
namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// A boolean (checkbox) field for inputting user parameter values.
    /// </summary>
    public sealed class BoolFieldDefinition : InputFieldDefinition
    {
        public bool? BoolValue
        {
            get
            {
                // The as-cast yields null when the four-argument constructor passed no default,
                // and the stored bool otherwise, for example true for a defaultValue of true.
                return DefaultValue as bool?;
            }
        }

        public BoolFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired) : base(parameterKey, parameterLabel, toolTip, isRequired, null)
        {
        }

        public BoolFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired, bool defaultValue) : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue)
        {
        }
    }
}
