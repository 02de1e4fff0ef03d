/*
 * Defines the result of a remote assistance command: a file as bytes, a password, and error
 * details.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RemoteAssistanceCommandResult : FastCommandResult
    {
        [DataMember]
        public byte[] RemoteAssistanceFile { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Nullable, so null means no error code was set, separately from ErrorMessage and
        /// ExceptionString.
        /// </summary>
        [DataMember]
        public RemoteAssistanceErrorCode? ErrorCode { get; set; }

        [DataMember]
        public string ExceptionString { get; set; }
    }
}
