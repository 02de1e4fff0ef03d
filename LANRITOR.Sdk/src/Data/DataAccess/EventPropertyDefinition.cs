namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents an event property definition for schema
    /// </summary>
    public sealed class EventPropertyDefinition : PropertyDefinition
    {
        /// <summary>
        /// Creates an instance of the event property definition class.
        /// </summary>
        /// <param name="name">Event name.</param>
        /// <param name="type">Event data type.</param>
        public EventPropertyDefinition(string name, DataType type) : base(name, type)
        {

        }

        internal override void SubclassLock()
        {
        }
    }
}
