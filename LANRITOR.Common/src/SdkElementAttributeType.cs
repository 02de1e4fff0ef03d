using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Attribute Type
    /// </summary>
    [Serializable]
    public class SdkElementAttributeType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeType(int sdkElementTypeID, string attributeName, bool isKey, bool isArray,
            string dataType, string sqlDataType)
        {
            // Leaves SdkElementAttributeTypeID at 0.
            SdkElementTypeID = sdkElementTypeID;
            AttributeName = attributeName;
            IsKey = isKey;
            IsArray = isArray;
            DataType = dataType;
            SqlDataType = sqlDataType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeType(int sdkElementAttributeTypeID, int sdkElementTypeID, string attributeName,
            bool isKey, bool isArray, string dataType, string sqlDataType) : this
                (sdkElementTypeID, attributeName, isKey, isArray, dataType, sqlDataType)
        {
            SdkElementAttributeTypeID = sdkElementAttributeTypeID;
        }

        /// <summary>
        /// SDK Element Attribute Type ID
        /// </summary>
        public int SdkElementAttributeTypeID { get; set; }

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID { get; set; }

        /// <summary>
        /// Attribute name
        /// </summary>
        public string AttributeName { get; set; }

        /// <summary>
        /// Key
        /// </summary>
        public bool IsKey { get; set; }

        /// <summary>
        /// Array
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// Data Type
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// SQL Data Type
        /// </summary>
        public string SqlDataType { get; set; }

        /// <summary>
        /// Returns TRUE if the definition of this attribute type equals the definition of the parameter
        /// </summary>
        /// <param name="sdkElementAttributeTypeToCompare">Compare this</param>
        /// <returns></returns>
        public bool EqualDefinition(SdkElementAttributeType sdkElementAttributeTypeToCompare)
        {
            // Compares the definition only; both IDs are ignored, so the same attribute under
            // different IDs counts as equal. A null argument throws.
            return AttributeName == sdkElementAttributeTypeToCompare.AttributeName &&
                IsKey == sdkElementAttributeTypeToCompare.IsKey &&
                IsArray == sdkElementAttributeTypeToCompare.IsArray &&
                DataType == sdkElementAttributeTypeToCompare.DataType &&
                SqlDataType == sdkElementAttributeTypeToCompare.SqlDataType;
        }
    }
}
