/*
 * Data contract for one printer record, serialized by both runtime and data contract serialization
 * through its Serializable and DataContract attributes.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class Printer
    {
        /// <summary>
        /// DeviceId is a string here, unlike the int DeviceId of the asset contracts, so it carries
        /// no numeric type.
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public string ObjectId { get; set; }

        [DataMember]
        public string PrinterName { get; set; }

        [DataMember]
        public string SysName { get; set; }

        [DataMember]
        public string SysLocation { get; set; }

        [DataMember]
        public string SysContact { get; set; }

        [DataMember]
        public string SysDescription { get; set; }

        [DataMember]
        public string DeviceDescription { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// PrinterManufacturerID is nullable, so null stays distinct from any numeric id.
        /// </summary>
        [DataMember]
        public int? PrinterManufacturerID { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public string MarkerCounterUnit { get; set; }

        [DataMember]
        public DateTime LastUpdated { get; set; }
    }
}
