using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>An instance of a CIM class: its class name and its properties by name.</summary>
    [Serializable]
    public class CimObject
    {
        public string ClassName { get; private set; }
        public Dictionary<string, CimProperty> Properties { get; private set; }

        public CimObject(string className)
        {
            ClassName = className;
            Properties = new Dictionary<string, CimProperty>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>A property seen more than once (an array) collects each value in turn.</summary>
        public void AddCimProperty(string name, string value)
        {
            CimProperty property;
            if (!Properties.TryGetValue(name, out property))
            {
                property = new CimProperty(name);
                Properties.Add(name, property);
            }
            property.AddValue(value);
        }
    }

    /// <summary>A property of a CimObject with its values in text form (one for a scalar).</summary>
    [Serializable]
    public class CimProperty
    {
        private readonly List<string> values = new List<string>();

        public string Name { get; private set; }

        public CimProperty(string name)
        {
            Name = name;
        }

        public void AddValue(string value)
        {
            values.Add(value);
        }

        public IEnumerable<string> GetValues()
        {
            return values;
        }

        public string GetFirstValue()
        {
            return values.FirstOrDefault();
        }
    }

    /// <summary>The definition of a CIM class: its qualifiers and its properties.</summary>
    [Serializable]
    public class CimClassMetaData
    {
        public string Name { get; private set; }
        public Dictionary<string, string> Qualifiers { get; private set; }
        /// <summary>Properties by name, in the order they were added.</summary>
        public Dictionary<string, CimPropertyMetaData> Properties { get; private set; }

        public CimClassMetaData(string name)
        {
            Name = name;
            Qualifiers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Properties = new Dictionary<string, CimPropertyMetaData>(StringComparer.OrdinalIgnoreCase);
        }

        public void AddCimPropertyMetaData(CimPropertyMetaData property)
        {
            Properties[property.Name] = property;
        }

        public List<CimPropertyMetaData> GetProperties()
        {
            return Properties.Values.ToList();
        }

        public bool TryGetCimPropertyMetaData(string name, out CimPropertyMetaData property)
        {
            return Properties.TryGetValue(name, out property);
        }
    }

    [Serializable]
    public class CimPropertyMetaData
    {
        public string Name { get; private set; }
        public string Type { get; private set; }
        public bool IsArray { get; private set; }
        public Dictionary<string, string> Qualifiers { get; private set; }

        public CimPropertyMetaData(string name, string type, bool isArray)
        {
            Name = name;
            Type = type;
            IsArray = isArray;
            Qualifiers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
