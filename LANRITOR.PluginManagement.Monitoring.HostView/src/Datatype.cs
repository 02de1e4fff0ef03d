/*
 * Lists eight primitive value kinds, numbered in declaration order from Bool as 0 to Long as 7.
 */
namespace LANRITOR.PluginManagement.Monitoring.HostView
{
    public enum DataType
    {
        Bool,
        Byte,
        DateTime,
        Float,
        Guid,
        Int,
        String,
        Long
	}
}
