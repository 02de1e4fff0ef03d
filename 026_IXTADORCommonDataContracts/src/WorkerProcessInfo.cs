using IXTADOR.Common.Common;
using System;
using System.Runtime.Serialization;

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
