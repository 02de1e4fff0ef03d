/*
 * Carries one fixed-disk reading of a device as a data contract.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an fixed disk data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class FixedDiskAsset
    {
        [DataMember]
        public Guid AssetGuid { get; set; }

        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// A single char, so the letter is stored without any colon or path separator.
        /// </summary>
        [DataMember]
        public char DriveLetter { get; set; }

        /// <summary>
        /// Used and Capacity are long, so values above int's 2,147,483,647 fit; nothing checks that
        /// Used stays within Capacity.
        /// </summary>
        [DataMember]
        public long Used { get; set; }

        [DataMember]
        public long Capacity { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
