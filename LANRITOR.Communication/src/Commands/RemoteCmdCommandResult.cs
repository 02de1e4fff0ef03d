/*
 * Reply to a remote command: success flag, nullable error code, captured standard output and error
 * text, and a separate task error number.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RemoteCmdCommandResult : FastCommandResult
    {
        [DataMember]
        public bool Success;

        [DataMember]
        public int? ErrorCode;

        [DataMember]
        public string StdOutput;

        [DataMember]
        public string StdError;

        [DataMember]
        public int TaskError;
    }
}
