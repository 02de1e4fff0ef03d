/*
 * Holds a device's system inventory: model, manufacturer, BIOS and memory, Windows version,
 * product, service pack, location and serial, proxy, domain details and last boot time. It is
 * keyed by device, asset and site identifiers.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class SystemAsset
    {
        /// <summary>
        /// DeviceId, DeviceGuid, AssetGuid and SiteId are the same four keys found on QFEAsset and
        /// TpmAsset.
        /// </summary>
        [DataMember]
        public int DeviceId { get; set; }
        [DataMember]
        public Guid DeviceGuid { get; set; }
        [DataMember]
        public Guid AssetGuid { get; set; }
        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        //the model of the box
        public string Model { get; set; }
        [DataMember]
        //the name of the box's manufacturer
        public string Manufacturer { get; set; }
        [DataMember]
        public string BIOSVersion { get; set; }
        /// <summary>
        /// Memory in megabytes is nullable, so a missing value stays null instead of 0.
        /// </summary>
        [DataMember]
        public Int64? PhysicalMemoryMb { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public string WinVersion { get; set; }
        [DataMember]
        public string WinProductName { get; set; }
        [DataMember]
        public string WinServicePack { get; set; }
        [DataMember]
        public string WinLocation { get; set; }
        [DataMember]
        public string WinSerialNumber { get; set; }

        [DataMember]
        public string ProxyServer { get; set; }
        [DataMember]
        public int? DomainRole { get; set; }
        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }
        /// <summary>
        /// Updated is required, while LastBootUpTime below is nullable and may be absent.
        /// </summary>
        [DataMember]
        public DateTime Updated { get; set; }

        [DataMember]
        public DateTime? LastBootUpTime { get; set; }
    }
}
