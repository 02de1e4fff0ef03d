/*
 * Declares an exception type that carries nothing beyond what Exception itself holds, such as the
 * message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Common
{
    [Serializable()]
    public class DirectoryCacheIsNotReady : Exception
    {
        public DirectoryCacheIsNotReady() : base() { }
        public DirectoryCacheIsNotReady(string message) : base(message) { }
        /// <summary>
        /// Rebuilds the exception's state from serialized data during deserialization.
        /// </summary>
        public DirectoryCacheIsNotReady(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
