/*
 * Defines a dependent drop-down field as a list of CascadingChoiceItem entries, each linking an
 * item value and label to a parent item value, plus an optional string default. The shorter
 * constructors chain into the six-argument one, which alone calls the base definition.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Input
{
    public sealed class CascadingChoiceFieldDefinition : InputFieldDefinition
    {
        /// <summary>
        /// Get-only, so the list reference is fixed after construction, but items can still be
        /// added to or removed from the list.
        /// </summary>
        public List<CascadingChoiceItem> Choices
        {
            get;
        }

        public CascadingChoiceFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired) 
            : this(parameterKey, parameterLabel, toolTip, isRequired, new List<CascadingChoiceItem>(), null)
        {

        }

        /// <summary>
        /// A null choices list is swapped for an empty one here; the six-argument constructor
        /// stores whatever it receives, including null.
        /// </summary>
        public CascadingChoiceFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired,
             List<CascadingChoiceItem> choices)
            : this(parameterKey, parameterLabel, toolTip, isRequired, choices ?? new List<CascadingChoiceItem>(), null)
        {
          
        }

        public CascadingChoiceFieldDefinition(string parameterKey, string parameterLabel, string toolTip, bool isRequired, 
            List<CascadingChoiceItem> choices, string defaultValue)
            : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue)
        {
            this.Choices = choices;
        }
    }

    public sealed class CascadingChoiceItem
    {
        public string ParentItemValue
        {
            get { return parentItemValue; }
        }

        /// <summary>
        /// Items are immutable: all three strings are readonly and set only in the three-argument
        /// constructor.
        /// </summary>
        private readonly string parentItemValue;

        public string ItemValue
        {
            get { return itemValue; }
        }

        private readonly string itemValue;

        public string ItemLabel
        {
            get { return itemLabel; }
        }

        private readonly string itemLabel;

        /// <summary>
        /// For backwards compatibility - replaced with three-argument constructor in newer SDK versions.
        /// </summary>
        /// <param name="itemValue">
        /// <see cref="CascadingChoiceItem"/>
        /// </param>
        /// <param name="itemLabel">
        /// <see cref="CascadingChoiceItem"/>
        /// </param>
        public CascadingChoiceItem(string itemValue, string itemLabel) : this(String.Empty, itemValue, itemLabel)
        {
            
        }

        /// <summary>
        /// Stores the values unchecked; nothing here verifies that a parent value matches another
        /// item's ItemValue.
        /// </summary>
        public CascadingChoiceItem(string parentItemValue, string itemValue, string itemLabel)
        {
            this.parentItemValue = parentItemValue;
            this.itemValue = itemValue;
            this.itemLabel = itemLabel;
        }
    }
}
