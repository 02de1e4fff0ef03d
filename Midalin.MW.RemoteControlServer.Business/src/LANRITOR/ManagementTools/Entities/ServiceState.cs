#region Using directives

using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Represents the current state of a service found in the Win32 registry.
    /// </summary>
    [DataContract]
    public enum ServiceState
    {
        /// <summary>
        /// Service stopped.
        /// </summary>
        [EnumMember]
        Stopped = 1,

        /// <summary>
        /// Service is starting.
        /// </summary>
        [EnumMember]
        StartPending = 2,

        /// <summary>
        /// Service is stopping.
        /// </summary>
        [EnumMember]
        StopPending = 3,

        /// <summary>
        /// Service running.
        /// </summary>
        [EnumMember]
        Running = 4,

        /// <summary>
        /// Continue Pending
        /// </summary>
        [EnumMember]
        ContinuePending = 5,

        /// <summary>
        /// Service pausing.
        /// </summary>
        [EnumMember]
        PausePending = 6,

        /// <summary>
        /// Service paused.
        /// </summary>
        [EnumMember]
        Paused = 7,

        /// <summary>
        /// Unknown error has occurred configuring the service or reading it state from the Win32 registry.
        /// </summary>
        [EnumMember]
        Unknown = 8
    }
}
