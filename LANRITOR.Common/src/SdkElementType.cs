using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Type
    /// </summary>
    [Serializable]
    public class SdkElementType
    {
        /// <summary>
        /// Stays 0 when the name-only constructor is used; there is no setter to assign it later.
        /// </summary>
        private int sdkElementTypeID;

        /// <summary>
        /// Keyed by attribute name, so names must be unique within a type.
        /// </summary>
        private Dictionary<string, SdkElementAttributeType> attributeTypes;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeName">SDK Element Type Name</param>
        /// <param name="isSingleInstance">Single Instance</param>
        public SdkElementType(string typeName, bool isSingleInstance)
        {
            // Leaves the type ID at 0; use the other constructor when the ID is known.
            TypeName = typeName;
            IsSingleInstance = isSingleInstance;
            attributeTypes = new Dictionary<string, SdkElementAttributeType>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sdkElementTypeID">SDK Element Type ID</param>
        /// <param name="typeName">SDK Element Type Name</param>
        /// <param name="isSingleInstance">Single Instance</param>
        public SdkElementType(int sdkElementTypeID, string typeName, bool isSingleInstance) : this(typeName, isSingleInstance)
        {
            this.sdkElementTypeID = sdkElementTypeID;
        }

        #endregion Constructors

        #region  Public Properties

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID
        {
            get { return sdkElementTypeID; }
        }

        /// <summary>
        /// Type Name
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Single Instance
        /// </summary>
        public bool IsSingleInstance { get; set; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Add SDK Element Attribute Type to this SDK Element Type
        /// </summary>
        /// <param name="attributeType">SDK Element Attribute Type</param>
        public void AddSdkElementAttributeType(SdkElementAttributeType attributeType) { attributeTypes.Add(attributeType.AttributeName, attributeType); }

        /// <summary>
        /// Returns List of Attributes
        /// </summary>
        /// <returns>A list of SDK Element Attributes Types</returns>
        public List<SdkElementAttributeType> GetSdkElementAttributeTypes() { return new List<SdkElementAttributeType>(attributeTypes.Values); }

        /// <summary>
        /// Checks if string is an Attribute
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        /// <returns>True if attribute exists</returns>
        public bool IsAttribute(string attributeName) { return attributeTypes.ContainsKey(attributeName); }

        /// <summary>
        /// Get SDK Element Attribute
        /// </summary>
        /// <param name="attributeName">SDK Element Attribute Name</param>
        /// <returns>SdkElementAttributeType</returns>
        public SdkElementAttributeType GetSdkElementAttribute(string attributeName) { return attributeTypes[attributeName]; }

        /// <summary>
        /// Returns a List of key attribute names
        /// </summary>
        /// <returns>List of key attribute names</returns>
        public List<string> GetKeyAttributeNames()
        {
            // Returns an empty list when no attribute is marked as a key.
            List<string> names = new List<string>();
            foreach (SdkElementAttributeType attributeType in attributeTypes.Values)
            {
                if (attributeType.IsKey)
                    names.Add(attributeType.AttributeName);
            }
            return names;
        }

        /// <summary>
        /// Returns a List of attribute names
        /// </summary>
        /// <returns>List of attribute names</returns>
        public List<string> GetAttributeNames()
        {
            // The order is the dictionary's enumeration order, not guaranteed to match insertion.
            return GetSdkElementAttributeTypes().Select(t => t.AttributeName).ToList();
        }

        /// <summary>
        /// Returns TRUE if the definition of this SDK Element Type equals the definition of the parameter
        /// </summary>
        /// <param name="sdkElementTypeToCompare">What to compare this</param>
        /// <returns></returns>
        public bool EqualDefinition(SdkElementType sdkElementTypeToCompare)
        {
            // Compares only the name and the single-instance flag; the ID and the attribute types
            // are ignored. A null argument throws.
            return TypeName == sdkElementTypeToCompare.TypeName &&
                IsSingleInstance == sdkElementTypeToCompare.IsSingleInstance;
        }

        #endregion Methods
    }
}
