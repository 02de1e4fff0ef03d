/*
 * Carries one network interface of a device as a data contract, keyed by device and
 * managed-element GUIDs.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public class NetworkInterfaceAsset
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public Guid ManagedElementGuid { get; set; }

        [DataMember]
        public Guid ManagedElementTypeGuid { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }

        [DataMember]
        public string AddressBound { get; set; }

        [DataMember]
        public string InterfaceDescription { get; set; }

        /// <summary>
        /// InterfaceSpeed and Index are non-nullable longs, so an interface with no reported value
        /// is sent as 0.
        /// </summary>
        [DataMember]
        public long InterfaceSpeed { get; set; }

        [DataMember]
        public long Index { get; set; }
    }
}
