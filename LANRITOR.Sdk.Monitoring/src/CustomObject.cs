using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Represents a custom monitoring target.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="CustomObject"/> instances are used by monitoring extension scripts
    /// to return state information from the monitored target to the Managed Workplace server.
    /// </para>
    /// <para>
    /// Custom object instances act as a collection of name/value pairs, where the name is
    /// a string representing the name of a monitoring attribute and the value is the current
    /// value for that attribute. When new data is provided about a custom object, or the object
    /// is returned to a monitoring extension script, the most recently reported attributes are
    /// merged with the existing set of attributes; attributes do not need to be returned with
    /// every execution of the script.
    /// </para>
    /// <para>
    /// Not all conceivable values for the object name are currently supported; values limited
    /// to standard alphanumeric characters (A-Z,0-9) are safe.
    /// </para>
    /// </remarks>
    [Serializable]
    public class CustomObject
    {
        private DateTime _elementAttributeMostRecentDateModified;
        private string _name;
        private DeviceIdentifier _deviceIdent;
        private Dictionary<string, object> _properties;

        /// <summary>
        /// Creates a new instance of the <see cref="CustomObject"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor might be used by an extension script to create a new custom object
        /// instance for returning data to the Managed Workplace server. 
        /// </remarks>
        /// <param name="name">The name of the new custom object instance.</param>
        public CustomObject(string name)
        {
            _name = name;
            _elementAttributeMostRecentDateModified = DateTime.UtcNow;
            _properties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CustomObject"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is called by the Managed Workplace server to create a new instance of
        /// the class for return to a monitoring extension script. For example, a policy service script
        /// might be called to return a list of objects with specific properties, or all objects.
        /// </remarks>
        /// <param name="name">The name of the new custom object instance.</param>
        /// <param name="ident">A unique identifier for the device associated with the new object instance.</param>
        /// <param name="properties">A collection of name/value pairs of the attributes for the new object instance.</param>
        /// <param name="elementAttributeMostRecentDateModified">
        /// Time stamp reported for the latest attribute returned with the new object.
        /// </param>
        public CustomObject(string name, DeviceIdentifier ident, Dictionary<string, object> properties, DateTime elementAttributeMostRecentDateModified)
        {
            _name = name;
            _deviceIdent = ident;
            _elementAttributeMostRecentDateModified = elementAttributeMostRecentDateModified;
            _properties = properties;
        }

        /// <summary>
        /// Gets the name of the custom object instance.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the unique identifier of the device associated with the custom object instance.
        /// </summary>
        public DeviceIdentifier DeviceIdent
        {
            get
            {
                return _deviceIdent;
            }
        }

        /// <summary>
        /// Gets the time stamp of the most recently reported attribute value for the object instance.
        /// </summary>
        public DateTime LastUpdate
        {
            get
            {
                return _elementAttributeMostRecentDateModified;
            }
        }        
        
        /// <summary>
        /// Sets the value for a specific attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>
        /// If there already is a value for the specified attribute, it is overwritten.
        /// </remarks>
        public void SetValue(string propertyName, bool value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, byte value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, DateTime value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, float value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, Guid value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, int value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, string value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Sets the value for a given attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to set.</param>
        /// <param name="value">The value to assign to the attribute.</param>
        /// <remarks>If there already is a value for the specified attribute, it is overwritten.</remarks>
        public void SetValue(string propertyName, long value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Gets a copy of the collection of name/value pairs representing
        /// the attributes and attribute values for the object instance.
        /// </summary>
        /// <returns>The collection of attributes and values.</returns>
        public Dictionary<string, object> GetProperties()
        {
            return new Dictionary<string, object>(_properties);
        }

        /// <summary>
        /// Gets the current value of the specified attribute of the object instance.
        /// </summary>
        /// <param name="propertyName">The attribute whose value to return.</param>
        /// <returns>The current value of the attribute.</returns>
        public object GetValue(string propertyName)
        {
            return _properties[propertyName];
        }

        /// <summary>
        /// Clears all attributes and their values from the object instance.
        /// </summary>
        public void ClearProperties()
        {
            _properties.Clear();
        }
    }
}
