/*
 * Reply to a remote access command: whether the connection came up and the recorded consent
 * outcome.
 */
using System;
using System.Runtime.Serialization;
using LANRITOR.RemoteAccess.Common;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RasCommandResult : FastCommandResult
    {
        [DataMember] 
        public bool ConnectionEstablished;

        [DataMember]
        public ConsentResult ConsentResult;
    }
}
