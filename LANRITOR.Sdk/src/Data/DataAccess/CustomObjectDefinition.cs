namespace LANRITOR.Sdk.Data.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// CustomObjectDefinition: Defines the definition of a custom object.  A custom object contains a collection of properties.  
    /// </summary>
    public sealed class CustomObjectDefinition
    {
        private string _name;
        private List<ObjectPropertyDefinition> _properties;
        private bool _isArray;

        /// <summary>
        /// Gets the name of this object definition.
        /// </summary>
        public string Name { get => _name; }

        /// <summary>
        /// Gets a value indicating whether determines if this object will be an array of attribute
        /// </summary>
        public bool IsArray
        {
            get => _isArray;
        }

        /// <summary>
        /// Gets the properties that make up this custom object definition
        /// </summary>
        public ReadOnlyCollection<ObjectPropertyDefinition> Properties
        {
            // Each read wraps the live list in a new read-only view. Callers cannot add through
            // it, but later AddProperty calls show through.
            get => new ReadOnlyCollection<ObjectPropertyDefinition>(_properties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomObjectDefinition"/> class.
        /// </summary>
        /// <param name="name">Name of the custom object</param>
        /// <exception cref="ArgumentException">name is not a valid identifier</exception>
        public CustomObjectDefinition(string name, bool isArray)
        {
            // Regex to only allow letters, numbers, and underscore characters.  Also, makes sure the name starts with a letter.
            if (!Regex.IsMatch(name, @"^[a-zA-Z][a-zA-Z0-9_]*$"))
            {
                // A null name makes Regex.IsMatch throw ArgumentNullException before this point.
                // "Order_1" passes; "1Order" and "Order-1" fail.
                throw new ArgumentException("'name' must start with a letter and can only contain alphanumeric and '_' characters");
            }
            _name = name;
            _isArray = isArray;
            _properties = new List<ObjectPropertyDefinition>();
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="CustomObjectDefinition"/> class.
        /// </summary>
        /// <param name="name">Name of the custom object</param>
        public CustomObjectDefinition(string name) : this(name, false) { }

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="property">The property.</param>
        public void AddProperty(ObjectPropertyDefinition property)
        {
            // Names are compared with case-sensitive ordinal equality, so "Id" and "id" can both
            // be added. A property may not take the object's own name. A null property fails here
            // before anything is added.
            if (_properties.Where(p => p.Name == property.Name).Count() == 0 && property.Name != _name)
            {
                _properties.Add(property);
            }
            else
            {
                // A rejected property leaves the list unchanged.
                throw new ArgumentException("Property name must be unique");
            }
        }

        /// <summary>
        /// Iterates over the properties to find a property that is marked for identity
        /// </summary>
        /// <returns>a value indicating whether a property on this custom object is marked as an identity property</returns>
        internal bool HasIdentityProperty()
        {
            // Returns on the first identity property found; an object with no properties returns
            // false.
            foreach (ObjectPropertyDefinition customObjectProperty in _properties)
            {
                if (customObjectProperty.IsIdentity)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
