/*
 * Exception type for a request over a size limit; it only forwards the standard Exception
 * constructors.
 */
using System;

namespace Midalin.MW.Business.Automation.AFP
{
    public class RequestMaxSizeExceeded : Exception
    {
        public RequestMaxSizeExceeded() { }
        public RequestMaxSizeExceeded(string message) : base(message) { }
        public RequestMaxSizeExceeded(string message, Exception innerException) : base(message, innerException) { }
    }
}
