/*
 * Defines the abstract base of every fast command result. It carries the same CommandGuid, OMGuid
 * and OriginatorAddress as the command it answers, which its copying constructor fills in.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Lists the result subclasses that the data contract serializer may produce when the declared
    /// type is FastCommandResult. A new result type needs an entry here.
    /// </summary>
    [DataContract]
    [Serializable]
    [KnownType(typeof(PingCommandResult))]
    [KnownType(typeof(RasCommandResult))]
    [KnownType(typeof(RemoteCmdCommandResult))]
    [KnownType(typeof(RemoteAssistanceCommandResult))]
    [KnownType(typeof(RmtAgentPushCommandResult))]
    [KnownType(typeof(CloudServiceCommandResult))]
    [KnownType(typeof(DefaultFastCommandResult))]
    [KnownType(typeof(ServiceModuleCommandResult))]
    [KnownType(typeof(AVActionCommandResult))]
    [KnownType(typeof(VelrarenServicesActionCommandResult))]
    [KnownType(typeof(DiagsCollectionCommandResult))]
    public abstract class FastCommandResult
    {
        private Guid commandGuid;
        private Guid omGuid;
        private string originatorAddress;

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
        public String OriginatorAddress
        {
            get { return originatorAddress; }
            set { originatorAddress = value; }
        }

        /// <summary>
        /// Leaves all three identifiers at default: empty Guids and a null address.
        /// </summary>
        public FastCommandResult()
        {
        }

        /// <summary>
        /// A null command throws NullReferenceException here.
        /// </summary>
        public FastCommandResult(FastCommand fastCommand)
        {
            this.CommandGuid = fastCommand.CommandGuid;
            this.OMGuid = fastCommand.OMGuid;
            this.OriginatorAddress = fastCommand.OriginatorAddress;
        }
    }
}
