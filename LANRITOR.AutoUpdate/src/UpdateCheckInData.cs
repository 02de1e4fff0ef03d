using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate
{
    /// <summary>
    /// Abstract base for what a server sends when it checks in; the concrete subtypes add component
    /// or upgrade fields.
    /// </summary>
    [DataContract]
    public abstract class UpdateCheckInData
    {
        [DataMember]
        public SCEnvironment EnvironmentInfo { get; set; }

        /// <summary>
        /// Version of the OM Requesting the upgrade
        /// </summary>
        [DataMember]
        public Version CurrentVersion { get; set; }
    }
}
