/*
 * Holds one hotfix entry for a device, keyed by device id and Guid, asset Guid and site id,
 * together with its description, install information and update bookkeeping.
 */
using System;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class QFEAsset
    {
        [DataMember]
        public int DeviceId { get; set; }
        [DataMember]
        public Guid DeviceGuid { get; set; }
        [DataMember]
        public Guid AssetGuid { get; set; }
        [DataMember]
        public int SiteId { get; set; }
        [DataMember]
        public string HotFixID { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// InstalledOn is stored as text, apart from the typed InstallDate below, and the two are
        /// set independently.
        /// </summary>
        [DataMember]
        public string InstalledOn { get; set; }
        [DataMember]
        public int SkippedUpdateCount { get; set; }
        /// <summary>
        /// Updated and InstallDate are non-nullable, so each holds default(DateTime) until it is
        /// assigned.
        /// </summary>
        [DataMember]
        public DateTime Updated { get; set; }
        [DataMember]
        public DateTime InstallDate { get; set; }
    }
}
