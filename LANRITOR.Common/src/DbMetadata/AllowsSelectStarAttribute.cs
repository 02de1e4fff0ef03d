using System;

namespace LANRITOR.Common.DbMetadata
{
    /// <summary>
    /// Marks a DTO whose table columns are exactly its properties, so generated selects may read
    /// "SELECT *" instead of listing the columns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class AllowsSelectStarAttribute : Attribute
    {
    }
}
