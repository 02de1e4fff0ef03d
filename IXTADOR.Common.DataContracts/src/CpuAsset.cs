/*
 * Carries one processor record of a device as a data contract. The nullable members let a reading
 * that was not collected be sent as null, while the plain int, Guid and DateTime members always
 * carry a value, which is zero or the default when unset.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an IXTADOR CPU data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class CpuAsset
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Nullable, so a missing clock speed is null instead of 0.
        /// </summary>
        [DataMember]
        public int? ClockSpeed { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }
        
        [DataMember]
        public DateTime Updated { get; set; }

        [DataMember]
        public int? ChecksumValue { get; set; }

        [DataMember]
        public int? BulkLoadGuid { get; set; }

        [DataMember]
        public Guid ManagedElementGuid { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ProcDeviceID { get; set; }

        [DataMember]
        public long? L2CacheSize { get; set; }

        [DataMember]
        public string SocketDesignation { get; set; }

        [DataMember]
        public long? MaxSpeed { get; set; }

        [DataMember]
        public int? ProcessorFamily { get; set; }

        #region SNMP+

        [DataMember]
        public string OSVersion { get; set; }

        /// <summary>
        /// CoreCount and NumberOfCores are separate members of the same type; both are sent and
        /// neither is derived from the other.
        /// </summary>
        [DataMember]
        public long? CoreCount { get; set; }

        [DataMember]
        public long? NumberOfCores { get; set; }

        /// <summary>
        /// A byte holds only 0 to 255, so a thread count of 256 or more cannot be stored here,
        /// unlike the long counts around it.
        /// </summary>
        [DataMember]
        public byte? ThreadCount { get; set; }

        [DataMember]
        public long? NumberOfLogicalProcessors { get; set; }

        #endregion SNMP+
    }
}
