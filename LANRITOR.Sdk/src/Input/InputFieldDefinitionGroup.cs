/*
 * Bundles a keyed, labelled group of input field definitions with instructions and a list of input
 * dependencies. The short constructor supplies an empty dependency list and defers to the full
 * one, which copies the field array into its own list.
 */
using System.Collections.Generic;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Group of parameters
    /// </summary>
    public class InputFieldDefinitionGroup
    {
        private readonly string _groupKey;
        private readonly string _instructions;
        private readonly string _groupLabel;
        /// <summary>
        /// The readonly fields fix which lists the group holds, but the lists themselves stay
        /// mutable through UserParameters and InputDependencies.
        /// </summary>
        private readonly List<InputFieldDefinition> _userParameters;
        private readonly List<InputDependency> _inputDependencies;

        public string GroupKey
        {
            get
            {
                return this._groupKey;
            }
        }

        public string Instructions
        {
            get
            {
                return this._instructions;
            }
        }

        public string GroupLabel
        {
            get
            {
                return this._groupLabel;
            }
        }

        public List<InputFieldDefinition> UserParameters
        {
            get
            {
                return this._userParameters;
            }
        }

        public List<InputDependency> InputDependencies
        {
            get { return _inputDependencies; }
        }


        /// <param name="groupKey">A unique identifier for the group</param>
        /// <param name="parameters">Parameters for the group</param>
        /// <param name="instructions">Instructions for the group</param>
        public InputFieldDefinitionGroup(string groupKey, string groupLabel, string instructions, params InputFieldDefinition[] parameters) : this(groupKey, groupLabel, instructions, new List<InputDependency>(), parameters)
        {
            
        }


        /// <param name="groupKey">A unique identifier for the group</param>
        /// <param name="parameters">Parameters for the group</param>
        /// <param name="instructions">Instructions for the group</param>
        public InputFieldDefinitionGroup(string groupKey, string groupLabel, string instructions, List<InputDependency> inputDependencies, params InputFieldDefinition[] parameters)
        {
            _groupKey = groupKey;
            _groupLabel = groupLabel;
            _instructions = instructions;
            // Because the array is copied, later changes to the caller's array do not reach the
            // group; a null array makes the List constructor throw ArgumentNullException, while an
            // empty params call gives an empty list.
            _userParameters = new List<InputFieldDefinition>(parameters);
            // Stored as passed, so a null list from a caller of this constructor leaves
            // InputDependencies null.
            _inputDependencies = inputDependencies;
        }
    }
}
