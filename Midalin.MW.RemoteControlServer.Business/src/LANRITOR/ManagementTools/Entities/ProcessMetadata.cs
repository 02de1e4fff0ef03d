using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    [DataContract]
    public class ProcessMetadata
    {
        [DataMember]
        public string ImageName { get; set; }

        [DataMember]
        public int ProcessID { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int CPUUsage { get; set; }

        [DataMember]
        public int MemoryUsage { get; set; }

        [DataMember]
        public int Threads { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsWin64 { get; set; }
    }

    /// <summary>
    /// The running processes and the memory of the machine (in KB).
    /// </summary>
    [DataContract]
    public class ProcessMetadataSummary : OperationResult
    {
        public ProcessMetadataSummary()
        {
            Succeeded = true;
            ProcessMetadatas = new List<ProcessMetadata>();
        }

        [DataMember]
        public List<ProcessMetadata> ProcessMetadatas { get; set; }

        [DataMember]
        public int TotalPhysicalMemory { get; set; }

        [DataMember]
        public int AvailablePhysicalMemory { get; set; }

        public ProcessMetadataSummary Copy()
        {
            ProcessMetadataSummary copy = (ProcessMetadataSummary)MemberwiseClone();
            copy.ProcessMetadatas = ProcessMetadatas.ToList();
            return copy;
        }
    }
}
