using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// The properties have no DataMember, so DataContractSerializer sends none of them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EncryptableVolumeAsset
    {
        public Guid DeviceGuid { get; set; }

        public int DeviceId { get; set; }

        public int SiteId { get; set; }

        public Guid AssetGuid { get; set; }

        public DateTime Updated { get; set; }

        // Volume properties

        public string VolumeDeviceId { get; set; }

        public string PersistentVolumeId { get; set; }

        public string DriveLetter { get; set; }

        /// <summary>
        /// ProtectionStatus and ConversionStatus are raw numeric codes that are passed through
        /// unchanged.
        /// </summary>
        public int ProtectionStatus { get; set; }

        public int ConversionStatus { get; set; }

   
    }
}
