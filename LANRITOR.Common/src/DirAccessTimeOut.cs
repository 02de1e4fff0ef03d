/*
 * Declares an exception type that adds no members of its own; all three constructors pass their
 * arguments straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Common
{
    [Serializable()]
    public class DirAccessTimeOut : Exception
    {
        public DirAccessTimeOut() : base() { }
        public DirAccessTimeOut(string message) : base(message) { }
        /// <summary>
        /// Lets formatters that honor the Serializable attribute rebuild the exception from
        /// serialized data.
        /// </summary>
        public DirAccessTimeOut(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
