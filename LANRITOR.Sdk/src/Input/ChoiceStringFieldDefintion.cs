using System;

namespace LANRITOR.Sdk.Input
{
    public sealed class ChoiceStringFieldDefintion : InputFieldDefinition
    {
        private readonly ChoiceStringFieldType choiceStringFieldType;
        private int _maxLength = 256;

        /// <summary>
        /// A ChoiceStringFieldType describing the choices
        /// available for the user to choose from.
        /// </summary>
        public ChoiceStringFieldType StringFieldType
        {
            get
            {
                return choiceStringFieldType;
            }
        }

        /// <summary>
        /// String value for this field.
        /// </summary>
        public string StringValue
        {
            get
            {
                return DefaultValue as string;
            }
        }

        /// <summary>
        /// Setting TextBoxNextLine to true will cause the user input text
        /// field to be on a new line in the action form.
        /// </summary>
        public bool TextBoxNextLine { get; set; }
        /// <summary>
        /// The maximum number of characters that the user will be allowed to
        /// enter in the textbox.
        /// </summary>
        public int MaxLength { get { return _maxLength; } set { _maxLength = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameterKey">Field key.</param>
        /// <param name="parameterLabel">Field label.</param>
        /// <param name="toolTip">Help text.</param>
        /// <param name="isRequired">If true, the user must enter a value.</param>
        /// <param name="dataType">Value type in field.</param>
        public ChoiceStringFieldDefintion(string parameterKey, string parameterLabel, string toolTip, bool isRequired, ChoiceStringFieldType dataType) : base(parameterKey, parameterLabel, toolTip, isRequired, null)
        {
            this.TextBoxNextLine = false;
            this.choiceStringFieldType = dataType;
        }

        /// <summary>
        /// <see cref="ChoiceStringFieldDefintion"/>
        /// </summary>
        /// <param name="parameterKey">
        /// <see cref="ChoiceStringFieldDefintion"/>
        /// </param>
        /// <param name="parameterLabel">
        ///  <see cref="ChoiceStringFieldDefintion"/>
        /// </param>
        /// <param name="toolTip">
        /// <see cref="ChoiceStringFieldDefintion"/>
        /// </param>
        /// <param name="isRequired">
        /// <see cref="ChoiceStringFieldDefintion"/>
        /// </param>
        /// <param name="dataType">
        /// <see cref="ChoiceStringFieldDefintion"/>
        /// </param>
        /// <param name="defaultValue">
        /// Specify a default value for this field.
        /// </param>
        public ChoiceStringFieldDefintion(string parameterKey, string parameterLabel, string toolTip, bool isRequired, ChoiceStringFieldType dataType, string defaultValue) : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue)
        {
            this.TextBoxNextLine = false;
            this.choiceStringFieldType = dataType;
        }
    }
}
