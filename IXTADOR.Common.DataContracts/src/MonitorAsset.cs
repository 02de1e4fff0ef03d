/*
 * Data contract holding one monitor record tied to a device and site, serialized both by
 * DataContractSerializer through its DataMember properties and by .NET runtime serialization
 * through the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class MonitorAsset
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
        public string MonitorType { get; set; }

        [DataMember]
        public string MonitorManufacturer { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Width and height are nullable longs, so null stays distinct from a reported zero.
        /// </summary>
        [DataMember]
        public long? ScreenWidth { get; set; }

        [DataMember]
        public long? ScreenHeight { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
