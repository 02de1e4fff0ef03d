/*
 * Holds a flat policy record that XmlSerializer can turn into text: ID, name, type name, creation
 * date and key/value configuration parameters. ToXmlString serializes the current instance into a
 * string writer and returns the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LANRITOR.Sdk.Data.DataAccess
{
    [Serializable]
	public class SerializablePolicy
	{
        public int PolicyID { get; set; }

        public string Name { get; set; }

        public string TypeName { get; set; }

        public DateTime CreationDate { get; set; }

        public List<ConfigParameter<string, object>> SerializableConfigurationParameters { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one starts the parameter
        /// list empty rather than null.
        /// </summary>
        public SerializablePolicy()
		{
			SerializableConfigurationParameters = new List<ConfigParameter<string, object>>();
		}

        /// <summary>
        /// CreationDate is not set here, so it keeps its default value.
        /// </summary>
        public SerializablePolicy(int policyID, string name, string typeName)
		{
			PolicyID = policyID;
			Name = name;
			TypeName = typeName;

			SerializableConfigurationParameters = new List<ConfigParameter<string, object>>();
		}

		public string ToXmlString()
		{
			var xmlSerializer = new XmlSerializer(typeof(SerializablePolicy));
			using (var writer = new System.IO.StringWriter())
			{
				xmlSerializer.Serialize(writer, this);
				return writer.ToString();
			}
		}
	}

    /// <summary>
    /// Key and Value have public getters and setters, so XmlSerializer writes both of them.
    /// </summary>
    [Serializable]
	public struct ConfigParameter<K, V>
	{
        public K Key { get; set; }

        public V Value { get; set; }
	}
}
