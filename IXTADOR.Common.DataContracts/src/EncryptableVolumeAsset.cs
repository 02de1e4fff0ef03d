/*
 * Holds one encryptable volume's identifiers, drive letter and raw status codes, together with the
 * device, site and asset it belongs to, as a plain property bag for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Both attributes let it pass through binary and data-contract serializers; the data-contract
    /// serializer writes only members marked DataMember.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EncryptableVolumeAsset
    {
        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public Guid AssetGuid { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }

        // Volume properties

        [DataMember]
        public string VolumeDeviceId { get; set; }

        [DataMember]
        public string PersistentVolumeId { get; set; }

        [DataMember]
        public string DriveLetter { get; set; }

        /// <summary>
        /// ProtectionStatus and ConversionStatus are raw numeric codes that are passed through
        /// unchanged.
        /// </summary>
        [DataMember]
        public int ProtectionStatus { get; set; }

        [DataMember]
        public int ConversionStatus { get; set; }

   
    }
}
