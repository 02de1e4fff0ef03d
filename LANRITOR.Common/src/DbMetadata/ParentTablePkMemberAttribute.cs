using System;

namespace LANRITOR.Common.DbMetadata
{
    /// <summary>
    /// Marks a DTO property that holds the key of the parent table's row; the generated queries
    /// "by parent table pk" filter on every property so marked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ParentTablePkMemberAttribute : Attribute
    {
    }
}
