/*
 * Defines two fast commands aimed at a single device. Both pass false for HasResult to the base
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class RmtAgentPushCommand : FastCommand
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public String IPAddress { get; set; }

        public RmtAgentPushCommand(Guid omGuid) : base(omGuid, false)
        { }
    }

    /// <summary>
    /// Carries only a DeviceGuid, unlike RmtAgentPushCommand, which also holds an IP address.
    /// </summary>
    [Serializable]
    public class PremiumRcInstallCommand : FastCommand
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        public PremiumRcInstallCommand(Guid omGuid) : base(omGuid, false)
        { }
    }
}
