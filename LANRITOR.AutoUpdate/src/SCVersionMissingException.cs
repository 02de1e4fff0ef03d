/*
 * Application exception that carries only a message, which the base class stores.
 */
using System;

namespace LANRITOR.AutoUpdate
{
    public class SCVersionMissingException : ApplicationException
    {
        public SCVersionMissingException(string message) : base(message) { }
    }
}
