/*
 * Defines the result of a service module command as a single Int32.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class ServiceModuleCommandResult : FastCommandResult
    {
        [DataMember]
        public Int32 Result { get; set; }
    }
}
