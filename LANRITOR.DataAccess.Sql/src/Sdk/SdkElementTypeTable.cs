/*
 * Defines four string constants, each equal to its field name. SdkElementTypeID matches the one in
 * SdkElementAttributeTypeTable.
 */
namespace LANRITOR.DataAccess.Sql.Sdk
{
    public static class SdkElementTypeTable
    {
        public const string SdkElementTypeID = "SdkElementTypeID";
        public const string ElementTypeName = "ElementTypeName";
        public const string PluginGuid = "PluginGuid";
        public const string IsSingleInstance = "IsSingleInstance";
    }
}
