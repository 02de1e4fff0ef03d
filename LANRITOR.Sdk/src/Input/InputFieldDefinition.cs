using System;

namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// Represents a parameter definition, i.e. a key value pair and type.
    /// </summary>
    public abstract class InputFieldDefinition
    {
        private readonly String _key;
        private readonly String _label;
        private readonly String _toolTip;
        private readonly bool _isRequired;
        private readonly bool _visible;
        internal readonly Object DefaultValue;

        /// <summary>
        /// Indicates that this object should be locked from further changes.
        /// </summary>
        internal virtual void SubclassLock() { }

        /// <summary>Gets the parameter key.</summary>
        public String Key
        {
            get { return _key; }
        }

        /// <summary>Gets the label which will be displayed when presenting the parameter for input.</summary>
        public String Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Gets the tool tip which will be displayed when the user hovers
        /// over the datapoint when presenting the input screen.
        /// </summary>
        public String ToolTip
        {
            get { return _toolTip; }
        }

        /// <summary>
        /// Gets a value indicating whether [is required].
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
        }

        /// <summary>
        /// Indicates if the parameter should be shown
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
        }

        /// <summary>
        /// Creates a new parameter definition.
        /// </summary>
        /// <param name="parameterKey">The parameter key.</param>
        /// <param name="parameterLabel">The parameter label, which is displayed to the user.</param>
        /// <param name="toolTip">The tool tip for the parameter, which is displayed when the user hovers over the datapoint.</param>
        /// <param name="isRequired">If true, field may not be blank.</param>
        /// <param name="defaultValue">The default value which should be initialized to.</param>
        protected InputFieldDefinition(String parameterKey, String parameterLabel, String toolTip, bool isRequired, Object defaultValue)
        {
            _key = parameterKey;
            _label = parameterLabel;
            _toolTip = toolTip;
            DefaultValue = defaultValue;
            _isRequired = isRequired;
            _visible = true;
        }

        /// <summary>
        /// Creates a new InputFieldDefinition.
        /// </summary>
        /// <param name="parameterKey">The parameter key.</param>
        /// <param name="parameterLabel">The parameter label, which is displayed to the user.</param>
        /// <param name="toolTip">The tool tip for the parameter, which is displayed when the user hovers over the datapoint.</param>
        /// <param name="isRequired">If true, field may not be blank.</param>
        /// <param name="defaultValue">The default value which should be initialized to.</param>
        /// <param name="visible">If false, this InputFieldDefinition will not be shown.</param>
        protected InputFieldDefinition(String parameterKey, String parameterLabel, String toolTip, bool isRequired, Object defaultValue, bool visible)
        {
            _key = parameterKey;
            _label = parameterLabel;
            _toolTip = toolTip;
            DefaultValue = defaultValue;
            _isRequired = isRequired;
            _visible = visible;
        }
    }
}
