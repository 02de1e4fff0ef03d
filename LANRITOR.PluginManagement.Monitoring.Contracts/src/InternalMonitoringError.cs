/*
 * Wraps an exception raised inside the host under a fixed message and keeps the original as
 * InnerException.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class InternalMonitoringError : Exception
    {
        public InternalMonitoringError(Exception inner)
            : base("Internal Error in Service Center", inner)
        {
        }

        /// <summary>
        /// The deserialization constructor rebuilds the exception from SerializationInfo through
        /// the base class.
        /// </summary>
        protected InternalMonitoringError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    }
}
