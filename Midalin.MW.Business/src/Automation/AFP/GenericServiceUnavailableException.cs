/*
 * Exception type for an unavailable service; it adds nothing beyond the three standard Exception
 * constructors.
 */
using System;

namespace Midalin.MW.Business.Automation.AFP
{
    public class GenericServiceUnavailableException : Exception
    {
        public GenericServiceUnavailableException() { }
        public GenericServiceUnavailableException(string message) : base(message) { }
        public GenericServiceUnavailableException(string message, Exception innerException) : base(message, innerException) { }
    }
}
