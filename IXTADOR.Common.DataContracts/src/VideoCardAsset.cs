/*
 * Describes one video card on a device through its keys, card index, name, color bits, resolution
 * text, RAM and driver name. It also has optional adapter, driver and current display values, a
 * skipped-update count, a driver date and an update time.
 */
using System;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class VideoCardAsset
    {
        [DataMember]
        public int DeviceId { get; set; }
        [DataMember]
        public Guid DeviceGuid { get; set; }
        [DataMember]
        public Guid ManagedElementGuid { get; set; }
        [DataMember]
        public int SiteId { get; set; }
        [DataMember]
        public long CardIndex { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int ColorBits { get; set; }
        /// <summary>
        /// Resolution is free text. CurrentHorizontalResolution and CurrentVerticalResolution below
        /// hold separate nullable numbers, and neither is derived from this text.
        /// </summary>
        [DataMember]
        public string Resolution { get; set; }
        /// <summary>
        /// RAM is a nullable int while AdapterRAM is a nullable long. Both are kept, and neither is
        /// computed from the other.
        /// </summary>
        [DataMember]
        public Int32? RAM { get; set; }
        [DataMember]
        public string Driver { get; set; }

        //nullables, not set for all video cards
        [DataMember]
        public string AdapterID { get; set; }
        [DataMember]
        public string DriverVersion { get; set; }
        [DataMember]
        public string InfFilename { get; set; }
        [DataMember]
        public long? CurrentNumberOfColors { get; set; }
        [DataMember]
        public long? CurrentRefreshRate { get; set; }
        [DataMember]
        public long? AdapterRAM { get; set; }
        [DataMember]
        public long? CurrentBitsPerPixel { get; set; }
        [DataMember]
        public long? CurrentHorizontalResolution { get; set; }
        [DataMember]
        public long? CurrentVerticalResolution { get; set; }
        /// <summary>
        /// SkippedUpdateCount is also present on QFEAsset and SystemAsset.
        /// </summary>
        [DataMember]
        public int SkippedUpdateCount { get; set; }
        /// <summary>
        /// DriverDate is nullable, but Updated below is required and holds default(DateTime) until
        /// it is set.
        /// </summary>
        [DataMember]
        public DateTime? DriverDate { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
