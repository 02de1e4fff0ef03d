using System.Collections.Generic;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Describes a <see cref="ChoiceFieldDefinition"/> dictionary field for inputting user parameter values.
    /// </summary>
    public sealed class ChoiceFieldDefinition : InputFieldDefinition
    {
        private readonly Dictionary<string, int> _choices;
        private readonly bool _isSingleChoice;
        
        /// <summary>
        /// If the user selects multiple choices, only so many will be returned.
        /// </summary>
        public const int MaximumChoices = 10000;

        /// <summary>
        /// Choices with associated string values.
        /// </summary>
        public Dictionary<string, int> Choices
        {
            get
            {
                return _choices;
            }
        }

        /// <summary>
        /// If true, only a single value can be chosen by the user. If false, multiple choices can be selected.
        /// </summary>
        public bool IsSingleChoice
        {
            get
            {
                return _isSingleChoice;
            }
        }

        /// <summary>
        /// List of default values chosen, if any.
        /// </summary>
        public List<int> DefaultChoices
        {
            get
            {
                return DefaultValue as List<int>;
            }
        }

        /// <summary>
        /// Choices for a ChoiceField.
        /// </summary>
        /// <param name="parameterKey">Field key.</param>
        /// <param name="parameterLabel">Field label.</param>
        /// <param name="toolTip">Help tip for field.</param>
        /// <param name="isRequired">If true, user must make a choice.</param>
        /// <param name="isSingleChoice">If true, only one choice can be chosen. Otherwise, multiple choices are allowed.</param>
        public ChoiceFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired, bool isSingleChoice) : base(parameterKey, parameterLabel, toolTip, isRequired, null)
        {
            this._choices = new Dictionary<string, int>();
            this._isSingleChoice = isSingleChoice;
        }

        /// <summary>
        /// <see cref="ChoiceFieldDefinition"/>
        /// </summary>
        /// <param name="parameterKey">
        /// <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="parameterLabel">
        /// <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="toolTip">
        ///  <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="isRequired">
        /// <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="isSingleChoice">
        /// <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="choices">
        /// <see cref="ChoiceFieldDefinition"/>
        /// </param>
        /// <param name="defaultValues">Optional parameter to specify one or more default choices.</param>
        public ChoiceFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired, bool isSingleChoice, Dictionary<string, int> choices, params int[] defaultValues) : base(parameterKey, parameterLabel, toolTip, isRequired, new List<int>(defaultValues))
        {
            this._choices = choices;
            this._isSingleChoice = isSingleChoice;
        }
    }
}
