/*
 * Defines seven string constants, each equal to its own field name. As const fields they are
 * copied into calling assemblies at compile time.
 */
namespace LANRITOR.DataAccess.Sql.Sdk
{
    public static class SdkElementAttributeTypeTable
    {
        public const string SdkElementAttributeTypeID = "SdkElementAttributeTypeID";
        /// <summary>
        /// Holds the same string as SdkElementTypeTable.SdkElementTypeID.
        /// </summary>
        public const string SdkElementTypeID = "SdkElementTypeID";
        public const string AttributeTypeName = "AttributeTypeName";
        public const string DataType = "DataType";
        public const string SqlDataType = "SqlDataType";
        public const string IsKey = "IsKey";
        public const string IsArray = "IsArray";
    }
}
