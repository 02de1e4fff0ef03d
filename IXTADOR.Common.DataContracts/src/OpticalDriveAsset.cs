/*
 * Data contract for one optical drive on a device, marked Serializable and DataContract so it can
 * pass through both runtime and data contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class OpticalDriveAsset
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// DriveLetter is a single char, so an unset value defaults to the character '\0'.
        /// </summary>
        [DataMember]
        public char DriveLetter { get; set; }

        [DataMember]
        public Guid ManagedElementGuid { get; set; }

        [DataMember]
        public string Maker { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string MfrAssignedRevisionLevel { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
