/*
 * Defines the abstract base of every fast command. It holds the identifiers that a command and its
 * result share: CommandGuid, OMGuid, HasResult and OriginatorAddress. FastCommandResult copies
 * CommandGuid, OMGuid and OriginatorAddress from a command, so they travel from the command into
 * its result.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// DataContractSerializer can only rebuild these listed subclasses when the declared type is
    /// FastCommand. A new subclass sent through that path must be added here.
    /// </summary>
    [DataContract]
    [Serializable]
    [KnownType(typeof(PingCommand))]
    [KnownType(typeof(RasCommand))]
    [KnownType(typeof(RemoteCmdCommand))]
    [KnownType(typeof(FlushCommand))]
    [KnownType(typeof(RemoteAssistanceCommand))]
    [KnownType(typeof(RmtAgentPushCommand))]
    [KnownType(typeof(CloudSerivceCommand))]
    [KnownType(typeof(WakeOnLanCommand))]
    [KnownType(typeof(ServiceModuleCommand))]
    [KnownType(typeof(VelrarenServicesActionCommand))]
    [KnownType(typeof(AVActionCommand))]
    [KnownType(typeof(VelrarenServicesStateCommand))]
    [KnownType(typeof(AVServiceStateCommand))]
    [KnownType(typeof(PremiumRcInstallCommand))]
    [KnownType(typeof(DiagsCollectionCommand))]
    public abstract class FastCommand
    {
        private Guid commandGuid;
        private Guid omGuid;
        private Boolean hasResult;
        private String originatorAddress;

        [DataMember]
        public Guid CommandGuid
        {
            get { return commandGuid; }
            set { commandGuid = value; }
        }

        [DataMember]
        public Guid OMGuid
        {
            get { return omGuid; }
            set { omGuid = value; }
        }

        [DataMember]
        public Boolean HasResult
        {
            get { return hasResult; }
            set { hasResult = value; }
        }

        [DataMember]
        public String OriginatorAddress
        {
            get { return originatorAddress; }
            set { originatorAddress = value; }
        }

        /// <summary>
        /// Each constructed command gets a fresh CommandGuid. The data contract serializer does not
        /// run constructors, so a deserialized command keeps the CommandGuid it was sent with.
        /// </summary>
        public FastCommand()
        {
            commandGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to this() so that commands built with this constructor also get a new
        /// CommandGuid. Subclasses that pass false here do not expect a result.
        /// </summary>
        public FastCommand(Guid omGuid, bool hasResult) : this()
        {                        
            this.omGuid = omGuid;            
            this.hasResult = hasResult;
        }
    }
}
