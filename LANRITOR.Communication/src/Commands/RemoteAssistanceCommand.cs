/*
 * Defines a fast command that carries a device Guid, an IP address and a password.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RemoteAssistanceCommand : FastCommand
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public String IPAddress { get; set; }

        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Passes false for HasResult and leaves all three properties at default until they are
        /// set.
        /// </summary>
        public RemoteAssistanceCommand(Guid omGuid) : base(omGuid, false)
        { }
    }
}
