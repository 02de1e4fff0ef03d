namespace LANRITOR.Sdk.Input
{
    /// <summary>
    /// A field defining a time-of-day entry
    /// </summary>
    public sealed class TimerFieldDefintion : InputFieldDefinition
    {
        /// <summary>
        /// A string value representing a time-of-day.
        /// </summary>
        public string TimerValue
        {
            get
            {
                return DefaultValue as string;
            }
        }
        /// <summary>
        /// <see cref="TimerFieldDefintion"/>
        /// </summary>
        /// <param name="parameterKey">
        /// Field key.
        /// </param>
        /// <param name="parameterLabel">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="toolTip">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="isRequired">
        /// Marks whether a user is required to enter a value for this field. 
        /// </param>
        public TimerFieldDefintion(string parameterKey, string parameterLabel, string toolTip, bool isRequired) : base(parameterKey, parameterLabel, toolTip, isRequired, null)
        {
        }

        /// <summary>
        /// <see cref="TimerFieldDefintion"/>
        /// </summary>
        /// <param name="parameterKey">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="parameterLabel">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="toolTip">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="isRequired">
        /// <see cref="TimerFieldDefintion"/>
        /// </param>
        /// <param name="defaultValue">
        /// Default value for this field.
        /// </param>
        public TimerFieldDefintion(string parameterKey, string parameterLabel, string toolTip, bool isRequired, string defaultValue) : base(parameterKey, parameterLabel, toolTip, isRequired, defaultValue)
        {
        }
    }
}
