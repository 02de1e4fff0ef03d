using System;
using System.Runtime.Serialization;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Error encapsulating exceptions that should not be communicated back to consumers
    /// </summary>
    [Serializable]
    [Obsolete("Replaced by InternalMonitoringException")]
    public class InternalMonitoringError : Exception
    {
        /// <summary>
        /// The inner exception keeps the real cause while the message stays generic, so callers see
        /// only "Internal Error in Onsite Manager".
        /// </summary>
        internal InternalMonitoringError(Exception inner):base("Internal Error in Onsite Manager", inner)
        {

        }
    }

    /// <summary>
    /// Error encapsulating exceptions that should not be communicated back to consumers
    /// </summary>
    [Serializable]
    public class InternalMonitoringException : Exception
    {
        internal InternalMonitoringException(Exception inner) : base("Internal Error in Onsite Manager", inner)
        {

        }
    }

    /// <summary>
    /// Exception indicating a service required to complete an operation is not currently available
    /// </summary>
    [Serializable]
    public class ServiceUnavailableException : Exception
    {
        /// <summary>
        /// The message is built by appending to the service name, so a null name yields a message
        /// starting with " is not currently available".
        /// </summary>
        internal ServiceUnavailableException(string service) : base(service + " is not currently available")
        {

        }
    }

    /// <summary>
    /// Exception indicating a registry operation could not properly be completing
    /// </summary>
    [Serializable]
    public class RegistryOperationException : InvalidOperationException
    {
        /// <summary>
        /// Derives from InvalidOperationException, so handlers catching that base type also catch
        /// registry failures.
        /// </summary>
        public RegistryOperationException(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// Exception indicating a WMI operation could not properly be completing
    /// </summary>
    [Serializable]
    public class WmiOperationException : InvalidOperationException
    {
        public WmiOperationException(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// Exception indicating a Monitoring Agent method could not properly be completing
    /// </summary>
    [Serializable]
    public class MethodInvocationException : ApplicationException
    {
        /// <summary>
        /// The public setter lets handlers change the name after construction, so it may differ
        /// from the one quoted in the message.
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Builds a default message that quotes the method name, for example "Reboot" becomes
        /// "...execute the 'Reboot' method".
        /// </summary>
        internal MethodInvocationException(string methodName)
            : this(methodName, "An exception occured while attempting to execute the '"+methodName + "' method")
        {

        }

        /// <summary>
        /// MethodName is stored separately from the message so callers can read it without parsing
        /// text.
        /// </summary>
        internal MethodInvocationException(string methodName, string message) : base(message)
        {
            // The deserialization constructor does not restore this property, so after binary
            // round-tripping MethodName is null.
            MethodName = methodName;
        }

        /// <summary>
        /// Constructor for binary serialization required by System.Exception
        /// </summary>
        internal MethodInvocationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
