/*
 * Application exception that only passes its message to the base class.
 */
using System;

namespace LANRITOR.AutoUpdate.Platform
{
    public class OMHotfixPackageVersionMissingException : ApplicationException
    {
        public OMHotfixPackageVersionMissingException(string message) : base(message) { }
    }
}
