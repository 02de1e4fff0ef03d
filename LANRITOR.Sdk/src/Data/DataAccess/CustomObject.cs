using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a custom object defined in a schema.
    /// </summary>
    public class CustomObject
    {
        private string _customObjectDefinitionName;
        private DeviceIdentifier _deviceIdent;
        private Dictionary<string, object> _properties;
        private DateTime _lastUpdate;

        /// <summary>
        /// Name that uniquely identifies the custom object type.
        /// </summary>
        public string CustomObjectDefinitionName { get { return _customObjectDefinitionName; } }

        public DeviceIdentifier DeviceIdent { get { return _deviceIdent; } }

        /// <summary>
        /// Collection of name/value pairs where the key is the property name (case sensitive) and value is the property value.
        /// </summary>
        public Dictionary<string, object> Properties { get { return _properties; } }

        public DateTime LastUpdate { get { return _lastUpdate; } }

        /// <summary>
        /// Initializes the custom object.
        /// </summary>
        /// <param name="name">Name that uniquely identifies the custom object type.</param>
        /// <param name="ident">Device identifier.</param>
        internal CustomObject(string name, DeviceIdentifier ident, Dictionary<string, object> properties, DateTime timestamp)
        {
            _customObjectDefinitionName = name;
            _deviceIdent = ident;
            _properties = properties;
            _lastUpdate = timestamp;
        }
    }
}
