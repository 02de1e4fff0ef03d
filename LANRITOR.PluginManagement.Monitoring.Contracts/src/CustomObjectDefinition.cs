/*
 * Describes a custom object type. It has a name, a flag for whether a device holds only one
 * instance of it, and a map from property name to a definition giving that property's DataType and
 * whether it is part of the key.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class CustomObjectDefinition
    {
        String name;

        public CustomObjectDefinition(String name, Boolean isSingleInstance)
        {
            this.name = name;
            this.IsSingleInstance = isSingleInstance;
            // Starts empty so properties can be added right away, but the public setter can still
            // replace it or set it to null.
            this.Properties = new Dictionary<string, ObjectPropertyDefinition>();
        }

        public String Name
        {
            get { return name; }
        }

        public Dictionary<String, ObjectPropertyDefinition> Properties { get; set; }

        public Boolean IsSingleInstance { get; set; }
    }

    [Serializable]
    public class ObjectPropertyDefinition
    {
        public ObjectPropertyDefinition(DataType dataType, Boolean isKey)
        {
            this.DataType = dataType;
            this.IsKey = isKey;
        }

        public DataType DataType { get; set; }

        public Boolean IsKey { get; set; }
    }
}
