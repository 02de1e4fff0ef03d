using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Defines the result of an agent push: a success flag, a nullable error code and exception
    /// text.
    /// </summary>
    [DataContract]
    [Serializable]
    public class RmtAgentPushCommandResult : FastCommandResult
    {
        /// <summary>
        /// Marked obsolete, so any use triggers a compiler warning. It is still serialized.
        /// </summary>
        [Obsolete("Use RmtErrorCode and ExceptionString instead.")]
        [DataMember(Name = "_x003C_NetVersionMissing_x003E_k__BackingField")]
        public bool NetVersionMissing { get; set; }

        /// <summary>
        /// The explicit Name fixes the serialized member name, so renaming the property does not
        /// change the wire format.
        /// </summary>
        [DataMember(Name = "_x003C_Succeeded_x003E_k__BackingField")]
        public bool Succeeded { get; set; }

        [DataMember]
        public RmtErrorCode? RmtErrorCode { get; set; }

        [DataMember]
        public String ExceptionString { get; set; }
    }
}
