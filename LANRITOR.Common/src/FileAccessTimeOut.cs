/*
 * Defines a plain exception type whose three constructors only forward their arguments to
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Common
{
    [Serializable()]
    public class FileAccessTimeOut : Exception
    {
        public FileAccessTimeOut() : base() { }
        /// <summary>
        /// The given text becomes the Message property.
        /// </summary>
        public FileAccessTimeOut(string message) : base(message) { }
        public FileAccessTimeOut(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
