/*
 * Diagnostics collection states: still running, succeeded, or stopped by timeout, the OM being
 * down, a missing tool or another error.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    [DataContract]
    public enum DiagsCollectionResult
    {
        [EnumMember]
        InProgress,
        [EnumMember]
        Success,
        [EnumMember]
        TimeOut,
        [EnumMember]
        OMDown,
        [EnumMember]
        ToolNotFound,
        [EnumMember]
        UnknownError
    }
}
