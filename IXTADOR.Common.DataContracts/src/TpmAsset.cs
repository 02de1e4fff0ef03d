/*
 * Holds one device's activation, enablement and ownership flags, its spec and manufacturer version
 * strings, a presence version string and an unsigned manufacturer id, keyed like the other asset
 * contracts.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class TpmAsset
    {
        public Guid DeviceGuid { get; set; }

        public int DeviceId { get; set; }

        public int SiteId { get; set; }

        public Guid AssetGuid { get; set; }

        public DateTime Updated { get; set; }

        /// <summary>
        /// The three state flags are independent booleans, and none of them is derived from another
        /// here.
        /// </summary>
        public bool IsActivated { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsOwned { get; set; }

        public string SpecVersion { get; set; }

        public string ManufacturerVersion { get; set; }

        public string ManufacturerVersionInfo { get; set; }

        public UInt32 ManufacturerId { get; set; }

        public string PhysicalPresenceVersionInfo { get; set; }

     
    }
}
