/*
 * Describes a worker process: its id, the Guid of its app server, a port, the operating system
 * process id and its current state.
 */
using System;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class WorkerProcessInfo
    {
        [DataMember]
        public int WorkerProcessID { get; set; }

        [DataMember]
        public Guid AppServerGuid { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public int OperatingSystemPid { get; set; }

        [DataMember]
        public WorkerProcessState State { get; set; }
    }
}
