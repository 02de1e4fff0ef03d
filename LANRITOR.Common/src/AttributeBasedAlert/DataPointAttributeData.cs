/*
 * Holds one data point attribute's name, raw value and data type name.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    public class DataPointAttributeData
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public string DataType { get; set; }
    }
}
