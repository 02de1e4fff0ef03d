using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Server.Common
{
    /// <summary>
    /// What a tool client needs to know about the target first.
    /// </summary>
    [DataContract]
    public class TargetContext
    {
        [DataMember]
        public string OSVersionString { get; set; }

        [DataMember]
        public bool Is64BitOS { get; set; }
    }
}
