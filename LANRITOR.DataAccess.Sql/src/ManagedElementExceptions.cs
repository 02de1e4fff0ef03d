using System;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// No ManagedElementType is stored under the guid or the schema and table name asked for.
    /// </summary>
    public class ManagedElementTypeMissingException : ApplicationException
    {
        public ManagedElementTypeMissingException(string message) : base(message) { }
    }

    /// <summary>
    /// A second element was given for a type that allows one element per device or site.
    /// </summary>
    public class ManagedElementSingleInstanceException : ApplicationException
    {
        public ManagedElementSingleInstanceException() : base("The managed element type allows a single instance per device or site") { }
        public ManagedElementSingleInstanceException(string message) : base(message) { }
    }
}
