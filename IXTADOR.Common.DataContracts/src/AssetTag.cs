/*
 * Carries the tag data found for one device as a data contract, linking the device by int ID, site
 * ID and GUID. Each property is a [DataMember] sent under its own name.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an IXTADOR asset tag data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class AssetTag
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public Guid AssetObjectGuid { get; set; }

        [DataMember]
        public string LogicalClassName { get; set; }

        [DataMember]
        public string ClassName { get; set; }

        [DataMember]
        public string Protocol { get; set; }

        [DataMember]
        public string ProtocolVersion { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset value goes out as DateTime.MinValue rather than
        /// null.
        /// </summary>
        [DataMember]
        public DateTime DateDiscovered { get; set; }

        [DataMember]
        public DateTime DateUpdated { get; set; }
    }
}
