/*
 * Declares an exception type whose three constructors simply pass an optional message and inner
 * exception to System.Exception.
 */
using System;

namespace MWAutomationRunner
{
    /// <summary>
    /// Exception thrown when config file is invalid
    /// </summary>
    public class MWAutomatedTaskInvalidConfigFileException : Exception
    {
        public MWAutomatedTaskInvalidConfigFileException() : base() { }
        public MWAutomatedTaskInvalidConfigFileException(string message) : base(message) { }
        /// <summary>
        /// Keeps the underlying error available to callers through InnerException.
        /// </summary>
        public MWAutomatedTaskInvalidConfigFileException(string message, Exception inner) : base(message, inner) { }
    }
}
