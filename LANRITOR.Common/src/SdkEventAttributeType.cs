using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Event Attribute Type
    /// </summary>
    [Serializable]
    public class SdkEventAttributeType
    {
        /// <summary>
        /// SDK Event Attribute Type ID
        /// </summary>
        public int SdkEventAttributeTypeID { get; set; }

        /// <summary>
        /// SDK Event Type ID
        /// </summary>
        public int SdkEventTypeID { get; set; }

        /// <summary>
        /// Attribute Type Name
        /// </summary>
        public string AttributeTypeName { get; set; }

        /// <summary>
        /// Data Type
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// SQL Data Type
        /// </summary>
        public string SqlDataType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventAttributeType()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventAttributeType(string attributeTypeName, string dataType, string sqlDataType)
        {
            // Leaves both IDs at 0.
            AttributeTypeName = attributeTypeName;
            DataType = dataType;
            SqlDataType = sqlDataType;
        }
    }
}
