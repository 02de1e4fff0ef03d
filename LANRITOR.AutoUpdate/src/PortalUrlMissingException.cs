/*
 * Application exception with no message, built only through a parameterless constructor.
 */
using System;

namespace LANRITOR.AutoUpdate
{
    public class PortalUrlMissingException : ApplicationException
    {
        public PortalUrlMissingException() {}
    }
}
