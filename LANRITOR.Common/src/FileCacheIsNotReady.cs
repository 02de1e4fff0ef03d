/*
 * Declares an exception type that adds no fields, so callers can tell it apart only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Common
{
    [Serializable()]
    public class FileCacheIsNotReady : Exception
    {
        /// <summary>
        /// Without a message argument, Message falls back to Exception's default text.
        /// </summary>
        public FileCacheIsNotReady() : base() { }
        public FileCacheIsNotReady(string message) : base(message) { }
        public FileCacheIsNotReady(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
