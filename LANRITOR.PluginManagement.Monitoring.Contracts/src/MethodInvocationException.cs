/*
 * Is an exception that names the method whose execution failed. Given only the name "Poll", the
 * first constructor produces the message "An exception occured while attempting to execute the
 * 'Poll' method".
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class MethodInvocationException : System.ApplicationException
    {
        public String MethodName { get; set; }

        public MethodInvocationException(String methodName) : this(methodName, String.Concat("An exception occured while attempting to execute the '", methodName, "' method")) {}

        public MethodInvocationException(String methodName, String message) : base(message)
        {
            this.MethodName = methodName;
        }

        /// <summary>
        /// This deserialization constructor leaves all restoring to the base exception.
        /// </summary>
        public MethodInvocationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    }
}
