using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Configuration
{
    /// <summary>
    /// This class represents Eula information stored in the LDB
    /// Used by the SC and any other agent to get EULA info
    /// </summary>
    [DataContract]
    [Serializable]
    public class EulaInfo
    {
        [DataMember]
        public string EulaUrl { get; set; }
        /// <summary>
        /// Version number of the EULA, so a client can tell whether a newer one must be accepted.
        /// </summary>
        [DataMember]
        public int EulaVersion { get; set; }
    }
}
