using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a custom event type definition for schema
    /// </summary>
    public sealed class CustomEventDefinition
    {
        private string _name;
        private List<EventPropertyDefinition> _properties;

        /// <summary>
        /// Name of the event.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Collection of properties for the event.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<EventPropertyDefinition> Properties
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<EventPropertyDefinition>(this._properties); }
        }

        /// <summary>
        /// Creates an instance of the event definition class.
        /// </summary>
        /// <param name="name">Event name.</param>
        public CustomEventDefinition(string name)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(name, "^[a-zA-Z][a-zA-Z0-9_]*$"))
            {
                throw new ArgumentException("'name' must start with a letter and can only contain alphanumeric and '_' characters");
            }

            _name = name;
            _properties = new List<EventPropertyDefinition>();
        }

        /// <summary>
        /// Add a property to the event.
        /// </summary>
        /// <param name="property">Definition for the property to be added.</param>
        public void AddProperty(EventPropertyDefinition property)
        {
            if ((this._properties.Where(p => p.Name == property.Name).Count() == 0) && (property.Name != _name))
            {
                this._properties.Add(property);
            }
            else
            {
                throw new ArgumentException("Property name must be unique");
            }
        }
    }
}
