using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Represent a AttributeType. Use this class as object to pass into the DLL functions
    /// </summary>
    [Serializable]
    public class SdkAlertAttributeType
    {
        public Int32 AlertAttributeTypeID { get; set; }
        public Int32 AlertTypeID { get; set; }
        public String AttributeName { get; set; }
        public String DateType { get; set; }
        public Nullable<Int32> KeyIndex { get; set; }

        public SdkAlertAttributeType()
        {

        }
    }
}
