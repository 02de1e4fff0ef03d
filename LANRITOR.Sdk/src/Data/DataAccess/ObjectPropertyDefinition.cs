namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents an object property definition for schema
    /// </summary>
    public sealed class ObjectPropertyDefinition : PropertyDefinition
    {
        private bool _isIdentity;

        /// <summary>
        /// Specifies whether this property is an identity.  Identity properties comprise
        /// the unique identifier for a custom object.  Each object definition must have 
        /// at least one identity property.
        /// </summary>
        public bool IsIdentity { get { return _isIdentity; } }

        /// <summary>
        /// Creates an instance of the ObjectPropertyDefinition class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="type">Property data type.</param>
        /// <param name="isIdentity">Specifies whether the property should be an identity.</param>
        public ObjectPropertyDefinition(string name, DataType type, bool isIdentity) : base(name, type)
        {
            _isIdentity = isIdentity;
        }

        /// <summary>
        /// Creates an instance of the ObjectPropertyDefinition class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="type">Property data type.</param>
        public ObjectPropertyDefinition(string name, DataType type)
            : base(name, type)
        {
            _isIdentity = false;
        }

        internal override void SubclassLock()
        {
        }
    }
}
