using System;

namespace LANRITOR.Common.DbMetadata
{
    /// <summary>
    /// Marks a DTO property that is part of its table's primary key; the generated select and
    /// delete queries filter on every property so marked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PkMemberAttribute : Attribute
    {
    }
}
