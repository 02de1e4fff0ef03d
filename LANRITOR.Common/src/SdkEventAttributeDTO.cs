using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Event Attribute DTO
    /// </summary>
    [Serializable]
    public class SdkEventAttributeDTO
    {
        /// <summary>
        /// SDK Event Attribute Type Name
        /// </summary>
        public string SdkEventAttributeTypeName { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Attribute Name</param>
        /// <param name="value">Attribute Value</param>
        public SdkEventAttributeDTO(string name, object value)
        {
            SdkEventAttributeTypeName = name;
            // Value may be any object or null; nothing is converted here.
            Value = value;
        }
    }
}
