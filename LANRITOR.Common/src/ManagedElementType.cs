using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// <para>Managed Element Type is a generic object that describes a managable unit that will be monitored.</para>
    /// <para>This is either an underlying Concrete SQL Data Type, ie the object has its own dedicated tables, or it is a basic object complex in structure only.</para>
    /// <para>It is not necessary to define a ManagedElementType object to use the Monitoring Engines to hold data.</para>
    /// </summary>
    [Serializable]
    public class ManagedElementType
    {
        private Guid managedElementTypeGuid;
        private string typeName;
        /// <summary>
        /// Keyed by attribute name.
        /// </summary>
        private Dictionary<string, ManagedElementAttributeType> attributeTypes;

        /// <summary>
        /// Managed Element Type GUID
        /// </summary>
        public Guid ManagedElementTypeGuid
        {
            get { return managedElementTypeGuid; }
            set { managedElementTypeGuid = value; }
        }

        /// <summary>
        /// Managed Element Type Name
        /// </summary>
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        /// <summary>
        /// Is Managed Element for site
        /// </summary>
        public bool IsForSite { get; set; }

        /// <summary>
        /// SQL Schema Name of implementation for this object.  If this is a None Concrete object this property should be NULL.
        /// <para>This is the Schema Name of this Type, NOT its parent.</para>
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// SQL Table Name of implementation for this object.  If this is a None Concrete object this property should be NULL.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// <para>SQL Column Name of ManagedElementGuid Column on the Concrete Table.  If this is a None Concrete object this property should be NULL.</para>
        /// </summary>
        public string ManagedElementGuidColumnName { get; set; }

        /// <summary>
        /// Is the instance of this simple, or should we expect multiple managed element defintions?
        /// </summary>
        public bool IsSingleInstance { get; set; }


        /// <summary>
        /// Is this a ManagedElement of a type that has a concrete implementation?
        /// <para>If not then its a simple ManagedElement and no other interrogation is necessary.  This element requires no unique SQL code.</para>
        /// </summary>
        public bool HasConcreteTableDefinition
        {
            // An empty string counts as no table, just like null.
            get { return !string.IsNullOrEmpty(TableName); }
        }

        /// <summary>
        /// Category
        /// </summary>
        public int Category { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ManagedElementType()
        {
            // The other constructor chains here, so the attribute dictionary is never null.
            this.attributeTypes = new Dictionary<string, ManagedElementAttributeType>();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ManagedElementType(Guid managedElementTypeGuid, string typeName, bool isSingleInstance, bool isForSite = false)
            :this()
        {
            this.managedElementTypeGuid = managedElementTypeGuid;
            this.typeName = typeName;
            this.IsSingleInstance = isSingleInstance;
            this.IsForSite = isForSite;
        }



        /// <summary>
        /// Add ManagedElementAttributeType to collection
        /// </summary>
        /// <param name="attributeType">ManagedElementAttributeType to add</param>
        public void AddManagedElementAttributeType(ManagedElementAttributeType attributeType)
        {
            // Throws on a duplicate or null attribute name.
            this.attributeTypes.Add(attributeType.AttributeName, attributeType);
        }

        /// <summary>
        /// Returns ManagedElementAttributeTypes
        /// </summary>
        /// <returns>A List of ManagedElementAttributeType</returns>
        public List<ManagedElementAttributeType> GetManagedElementAttributeTypes() { return new List<ManagedElementAttributeType>(this.attributeTypes.Values); }

        /// <summary>
        /// Checks if the string is an attribute name on this type
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        /// <returns>True if it is an attribute on this object</returns>
        public bool IsAttribute(string attributeName) { return this.attributeTypes.ContainsKey(attributeName); }

        /// <summary>
        /// Get attribute from given name
        /// </summary>
        /// <param name="attributeName">Attribute Name</param>
        /// <returns>ManagedElementAttributeType for the requested Attribute name</returns>
        public ManagedElementAttributeType GetManagedElementAttribute(string attributeName) { return this.attributeTypes[attributeName]; }

        /// <summary>
        /// Returns the attribute names that comprise the key or primary key on data objects that implement the object represented by these types.
        /// <para>If none exist an empty list is returned.</para>
        /// </summary>
        /// <returns>List of attribute names</returns>
        public List<string> GetKeyAttributeNames()
        {
            // The order is the dictionary's enumeration order.
            List<string> names = new List<string>();
            foreach (var attributeType in this.attributeTypes.Values)
            {
                if (attributeType.IsKey)
                    names.Add(attributeType.AttributeName);
            }
            return names;
        }
    }
}
