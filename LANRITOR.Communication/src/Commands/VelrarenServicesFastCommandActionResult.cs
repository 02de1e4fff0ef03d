using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Represents the result returned by the device in response to a remote fast
    /// command of type <see cref="VelrarenServicesFastCommand"/>
    /// </summary>
    [Serializable]
    [DataContract]
    public enum VelrarenServicesFastCommandActionResult
    {
        /// <summary>
        /// Indicates the command was received correctly and queued for
        /// execution.
        /// </summary>
        [EnumMember]
        CommandQueued
    }
}
